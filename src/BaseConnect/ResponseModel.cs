namespace BaseConnect
{
    /// <summary>
    /// The decrypted body of a web API reply; Code 0 is success, otherwise Messenger holds the
    /// localization key of the message.
    /// </summary>
    public class ResponseModel<T>
    {
        public int Code { get; set; }

        public string Messenger { get; set; }

        public T DataResponse { get; set; }
    }
}
