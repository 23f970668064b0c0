// IBaseTag: an inline tag found in a text by ParseTags (missing project type; implemented by TagIco).
public interface IBaseTag
{
    // Character index of the tag's placeholder in the stripped text.
    int Index { get; set; }

    // The whole tag as written, e.g. "<icon=coin;s=120>".
    string Data { get; set; }

    // The part after "=", e.g. "coin;s=120".
    string Value { get; set; }

    // The tag's name, e.g. "icon".
    string Tag { get; }
}
