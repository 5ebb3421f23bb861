// Stand-in for ExitGames.Client.Photon.Hashtable (Photon client library, not shipped here): a Dictionary whose indexer answers null for a missing key.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get { object v; return TryGetValue(key, out v) ? v : null; }
			set { base[key] = value; }
		}

		// Photon's merge rule for SetCustomProperties: a null value removes the key.
		internal void Merge(Hashtable changes)
		{
			if (changes == null) return;
			foreach (var kv in changes)
				if (kv.Value == null) Remove(kv.Key); else base[kv.Key] = kv.Value;
		}
	}
}
