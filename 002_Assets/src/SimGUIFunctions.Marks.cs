using UnityEngine;

public partial class SimGUIFunctions : MonoBehaviour
{
	// A saved attachment name carries '#' when the attachment wears the camouflage.
	public virtual bool CheckIfAttachmentHasCamo(string attachmentName)
	{
		return attachmentName != null && attachmentName.Contains("#");
	}

	// A saved attachment name carries '!' when the attachment is deployed (a folded stock extended, a bipod down).
	public virtual bool CheckIfAttachmentIsDepolyed(string attachmentName)
	{
		return attachmentName != null && attachmentName.Contains("!");
	}
}
