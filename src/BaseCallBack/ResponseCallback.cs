using BaseConnect;

namespace BaseCallBack
{
    /// <summary>
    /// Receives the result of one web API call, on the main thread.
    /// </summary>
    public delegate void ResponseCallback(ResponseData response);
}
