/*
 * An inventory item holding free text: each constructor fills the inherited icon, name and rarity
 * before calling DetermineValue, and ToolTip shows the name, the text and that value.
 */
using Newtonsoft.Json;

[System.Serializable]
[JsonObject]
public class TextItem : Item {

	#region Fields			
		/// <summary>
		/// Serialized under the JSON key "Text"; both constructors overwrite the empty default.
		/// </summary>
		[JsonProperty("Text")]
		private string _text = "";
	#endregion

	#region Constructors
		public TextItem() {
			
			_icon = IconIndex.Text;
			
			_name = "Text Item";
			_rarity = RarityType.Common;
			_text = "Debug Item";
			
			DetermineValue();
		}
		
		public TextItem( string name, string text ) {
			_icon = IconIndex.Text;
			
			_name = name;
			_text = text;
			_rarity = RarityType.Common;
			
			DetermineValue();
		}
	#endregion
	
	#region Accessors
		public override string ToolTip() {
			string message = _name + "\n----------\n" + _text + "\n----------\n" + "Sell Value: " + _value + " bitcreds";
			return message;
		}
	#endregion
}
