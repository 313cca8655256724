/*
 * Reports whether an asset share uploaded and carries a response message.
 */
namespace DalleVel
{
    public class AssetShareResponse
    {
        private bool _uploaded;
        private string _response;

        public bool Uploaded
        {
            set { _uploaded = value; }
            get { return _uploaded; }
        }

        public string Response
        {
            set { _response = value; }
            get { return _response; }
        }

        /// <summary>
        /// Starts as not uploaded with a fixed message, so an untouched response reads as no upload
        /// and still has non-null text.
        /// </summary>
        public AssetShareResponse()
        {
            this.Uploaded = false;
            this.Response = "No work done";
        }
    }
}
