/// <summary>
/// A serializable holder for five float weapon modifiers; the empty constructor leaves them all at
/// zero, and the other sets each from its argument in declaration order.
/// </summary>
[System.Serializable]
public class AffixPacket {

	#region Fields
		public float ChanceToColorize;
		public float ChanceToPierce;
		public float ChanceToRicochet;
		public float Drunk;
		public float Homing;
	#endregion

	#region Constructors
		public AffixPacket() {}
		
		public AffixPacket( float colorize, float pierce, float ricochet, float drunk, float homing ) {
			ChanceToColorize = colorize;
			ChanceToPierce = pierce;
			ChanceToRicochet = ricochet;
			
			Drunk = drunk;
			Homing = homing;
		}
	#endregion
}
