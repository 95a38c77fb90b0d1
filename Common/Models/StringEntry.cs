namespace Common.Models
{
    /// <summary>
    /// A code with its label; the "none" entry keeps a null Value.
    /// </summary>
    public class StringEntry
    {
        public string Value { get; set; }

        public string Name { get; set; }
    }
}
