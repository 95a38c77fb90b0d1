namespace DataAccess
{
    /// <summary>
    /// The application server's answer: Status is "success" when done, else Message says why.
    /// </summary>
    public class Result<T>
    {
        public string Status { get; set; }

        public string Message { get; set; }

        public T Data { get; set; }
    }
}
