/// <summary>
/// Unity component that holds six public GUIStyle fields, each set to a new default style so none
/// starts null; Unity serializes them with the component.
/// </summary>
[System.Serializable()]
public class c_GuiMessageStyleController : UnityEngine.MonoBehaviour
{
	public UnityEngine.GUIStyle emptystyle = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle messages_msg_readytostart = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle messages_msg_build = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle messages_msg_armyattack = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle messages_msg_finalwave = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle messages_msg_hugewave = new UnityEngine.GUIStyle();
	/// <summary>
	/// Returns at once with no effect; it is virtual, so a subclass may override it.
	/// </summary>
	public virtual void Main()
	{
		return;
	}
}
