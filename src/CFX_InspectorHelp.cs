using UnityEngine;

public class CFX_InspectorHelp : MonoBehaviour
{
	public bool Locked;
	
	public string Title;
	
	#if UNITY_EDITOR
	[TextArea]
	#endif
	public string HelpText;
	
	public int MsgType;
	
	[ContextMenu("Unlock editing")]
	void Unlock()
	{
		Locked = false;
	}
}
