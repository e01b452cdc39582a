/*
 * Fetches jackpot values from a URL through MyConnector and passes the result to two delegates,
 * both of which must be assigned before the call: getDataFail on a request or server error, and
 * getJackpotValue with the long array on success.
 */
using Newtonsoft.Json;
using BaseConnect;

namespace DorreRix.Lobby
{
    public class LobbyController
    {
        public delegate void GetDataFailDelegate(string error);
        public GetDataFailDelegate getDataFail;

        public delegate void GetJackpotValueDelegate(long[] jackpotValue);
        public GetJackpotValueDelegate getJackpotValue;

        public void GetJackpotValue(string url)
        {
            MyConnector.instance.GetDataNoParam(url, GetJackpotValueProcess);
        }

        private void GetJackpotValueProcess(ResponseData responseData)
        {
            if (responseData.errorCode != 0)
            {
                getDataFail(responseData.errorMessage);
            }
            else
            {
                // The response body is decrypted before it is parsed, and a nonzero Code inside it
                // is a second, server-level failure.
                ResponseModel<long[]> data = JsonConvert.DeserializeObject<ResponseModel<long[]>>(Utils.DecryptionData(responseData.data));
                if (data.Code != 0)
                {
                    getDataFail(data.Messenger);
                }
                else
                {
                    getJackpotValue(data.DataResponse);
                }
            }
        }
    }
}
