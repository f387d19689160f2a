using System.Text;

// The name filter: masks with '*' each bad word in a text, from the word list CSReadNickname has loaded (its "filter" data).
public static class ChatFilter
{
    public static string Filter(string text)
    {
        BloomFilter.Filter<string> words = CSReadNickname.s_instance.m_Filter;
        StringBuilder masked = new StringBuilder(text);
        for (int start = 0; start < text.Length; start++)
        {
            // The longest bad word that starts here.
            for (int end = text.Length; end > start; end--)
            {
                if (words.Contains(text.Substring(start, end - start)))
                {
                    for (int i = start; i < end; i++)
                    {
                        masked[i] = '*';
                    }
                    break;
                }
            }
        }
        return masked.ToString();
    }
}
