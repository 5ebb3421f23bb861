// Stand-in for UnityEngine.EventSystems (Unity UI, not shipped here): the current EventSystem and its selected object.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	public abstract class AbstractEventData { }

	public class BaseEventData : AbstractEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class EventSystem : UIBehaviour
	{
		static EventSystem _current;

		// The last enabled EventSystem, else any active one in the scene.
		public static EventSystem current
		{
			get
			{
				if (_current && _current.isActiveAndEnabled) return _current;
				_current = null;
				foreach (Object o in FindObjectsOfType(typeof(EventSystem)))
				{
					var e = o as EventSystem;
					if (e && e.isActiveAndEnabled) return _current = e;
				}
				return null;
			}
			set { _current = value; }
		}

		public GameObject currentSelectedGameObject { get; private set; }
		public bool sendNavigationEvents { get; set; } = true;

		void OnEnable() { _current = this; }

		public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer) { currentSelectedGameObject = selected; }
	}
}
