/*
 * Named group of words: a name paired with a string array.
 */
namespace acre6
{
    struct WordList
    {
        public string name;
        public string[] words;
    }

}
