// Field separator of a text table (CSDatabase.ParseTextData, CSLoadingText).
public enum FileSeparateType
{
    TAB,
    COMMA,
}
