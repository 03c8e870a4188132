using CC;

/// <summary>
/// A top message box waiting for a free box: what it tells of, the name shown and the kind of message.
/// </summary>
public class MessageContent
{
	public ItemType eType;
	public string strName;
	public string strMessageType;

	public MessageContent(ItemType _eType, string _strName, string _strMessageType)
	{
		eType = _eType;
		strName = _strName;
		strMessageType = _strMessageType;
	}
}
