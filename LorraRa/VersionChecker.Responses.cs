/*
 * Holds plain data for a version check. InternalVersion carries four integer parts.
 * VersionCheckerResponse pairs the running application's version with the version published on the
 * web, plus a URL and three feature strings. UpdateCheckResponse tells the caller whether to keep
 * running and which URL to go to. The only logic is UpdateRequired, which compares the two
 * versions.
 */
namespace LorraRa
{
    public class InternalVersion
    {
        private int _majorVersion;
        public int MajorVersion
        {
            get { return (_majorVersion); }
            set { _majorVersion = value; }
        }

        private int _minorVersion;
        public int MinorVersion
        {
            get { return (_minorVersion); }
            set { _minorVersion = value; }
        }

        private int _revision;
        public int Revision
        {
            get { return (_revision); }
            set { _revision = value; }
        }

        private int _build;
        public int Build
        {
            get { return (_build); }
            set { _build = value; }
        }
   }

    public class VersionCheckerResponse
    {
        private string _URL = "";
        public string URL
        {
            get { return (_URL); }
            set { _URL = value; }
        }

        /// <summary>
        /// Both versions start as all-zero instances, so UpdateRequired can read their parts
        /// without null checks unless a caller assigns null through a setter.
        /// </summary>
        private InternalVersion _applicationVersion = new InternalVersion();
        public InternalVersion ApplicationVersion
        {
            get { return (_applicationVersion); }
            set { _applicationVersion = value; }
        }

        private InternalVersion _webVersion = new InternalVersion();
        public InternalVersion WebVersion
        {
            get { return (_webVersion); }
            set { _webVersion = value; }
        }

        private string _feature1;

        public string Feature1
        {
            get { return _feature1; }
            set { _feature1 = value; }
        }
        private string _feature2;

        public string Feature2
        {
            get { return _feature2; }
            set { _feature2 = value; }
        }
        private string _feature3;

        public string Feature3
        {
            get { return _feature3; }
            set { _feature3 = value; }
        }
        /// <summary>
        /// Compares major, then minor, then revision in order; Build is never compared. For
        /// example, web 2.1.0 against application 2.0.5 gives true because the majors match and
        /// minor 1 exceeds 0. Web 2.0.5 against application 2.1.0 gives false. Web 2.0.0 build 9
        /// against application 2.0.0 build 1 also gives false, and so do equal versions.
        /// </summary>
        public bool UpdateRequired
        {
            get 
            {
                bool updateRequired = (_webVersion.MajorVersion > _applicationVersion.MajorVersion) ||
                                    ((_webVersion.MajorVersion == _applicationVersion.MajorVersion) && _webVersion.MinorVersion > _applicationVersion.MinorVersion) ||
                                    ((_webVersion.MajorVersion == _applicationVersion.MajorVersion) && _webVersion.MinorVersion == _applicationVersion.MinorVersion && _webVersion.Revision > _applicationVersion.Revision);

                return (updateRequired);
            }
        }

        public VersionCheckerResponse()
        { }
    }

    public class UpdateCheckResponse
    {
        /// <summary>
        /// By default the caller is told to keep running with no redirect URL, until something sets
        /// these values otherwise.
        /// </summary>
        private bool _continueRunning=true;
        public bool ContinueRunning
        {
            get { return _continueRunning; }
            set { _continueRunning = value; }
        }

        private string _gottoURL = "";
        public string GottoURL
        {
            get { return _gottoURL; }
            set { _gottoURL = value; }
        }
    }

}
