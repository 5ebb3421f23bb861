/*
 * Relays a SetMaterial message to each active descendant's GameObject but not to this one;
 * descendants lacking a receiver are ignored.
 */
using UnityEngine;
using Object = UnityEngine.Object;
using System;

[Serializable]
public class MessageAllChildren : MonoBehaviour {

	public virtual void SetMaterial ()
	{
		Component[] transforms = GetComponentsInChildren(typeof(Transform));
		
		for(int i = 0; i < transforms.Length; i++)
		{
			Component t = transforms[i];
			
			// The returned array also holds this object's own Transform, which is skipped here.
			if(t == transform)
			{
				continue;
			}
			else
			{
				t.SendMessage("SetMaterial", SendMessageOptions.DontRequireReceiver);
			}
		}
	}


}
