/// <summary>
/// Exposes one static read-only string, KEY_WORD, readable without creating an instance.
/// </summary>
internal class MessageKeyWord
{
    public static readonly string KEY_WORD = "メッセージ";
}
