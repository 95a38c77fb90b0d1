namespace Common.Models
{
    /// <summary>
    /// A number with its label; the "none" entry keeps a null Value.
    /// </summary>
    public class IntEntry
    {
        public int? Value { get; set; }

        public string Name { get; set; }
    }
}
