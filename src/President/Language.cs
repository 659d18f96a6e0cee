/*
 * Four languages, numbered implicitly: ja is 0, en 1, ch 2 and kr 3.
 */
namespace President
{
    public enum Language
    {
        ja,
        en,
        ch,
        kr
    }
}
