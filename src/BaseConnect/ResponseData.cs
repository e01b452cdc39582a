namespace BaseConnect
{
    /// <summary>
    /// One web API result: errorCode is 0 when the server answered, and data is its body.
    /// </summary>
    public class ResponseData
    {
        public int errorCode;
        public string errorMessage;
        public string data;
    }
}
