/*
 * Holds proxy settings and builds a WebProxy from them on demand, caching it in _proxy. Setting
 * the host, port, credential choice, user name or password drops the cached proxy, so the next
 * GetProxy call rebuilds it. UseDefaultCredentials and UserName keep each other consistent:
 * choosing default credentials clears the name and password, and a non-empty name turns default
 * credentials off.
 */
using System;





using System.Net;



namespace LorleDor

{
    public class ProxyDetails

    {

        /// <summary>
        /// Read and written through UseProxy; GetProxy itself does not consult it.
        /// </summary>
        private bool _useProxy;

        /// <summary>
        /// Cached result of GetProxy; null means it must be rebuilt.
        /// </summary>
        private WebProxy _proxy;



        // member variables

        private string _hostName = "";

        private int _Port = 80;

        private bool _useDefaultCredentials = true;

        private string _username = "";

        private string _password = "";

        private string _domain = "";

        



        // constructor

        public ProxyDetails()

        {
        }

        public ProxyDetails Clone()
        {
            // Copies the settings only; the copy starts with no cached proxy and builds its own.
            return new ProxyDetails()
            {
            	_domain = this._domain,
            	_hostName = this._hostName,
            	_password = this._password,
            	_Port = this._Port,
            	_useDefaultCredentials = this._useDefaultCredentials,
            	_username = this._username,
            	_useProxy = this._useProxy
            };
        }

            

        // Properties to get and set the proxy values

        public bool UseProxy
        {

            set { _useProxy = value; }

            get { return _useProxy; }

        }

        public string HostName

        {

            set

            {

                _hostName = value;

                _proxy = null;

            }

            get { return _hostName; }

        }

        public int Port

        {

            set

            {

                _Port = value;

                _proxy = null;

            }

            get { return _Port; }

        }

        public bool UseDefaultCredentials

        {

            set

            {

                _useDefaultCredentials = value;

                if (_useDefaultCredentials)

                {

                    // Setting UserName to "" here does not flip the flag back, since only a
                    // non-empty name turns default credentials off.
                    UserName = "";

                    Password = "";

                }

                _proxy = null;

            }

            get { return _useDefaultCredentials; }

        }

        public string UserName

        {

            set

            {

                _username = value;

                if (!String.IsNullOrEmpty(_username))

                    _useDefaultCredentials = false;

                _proxy = null;

            }

            get { return _username; }

        }

        public string Password

        {

            set

            {

                _password = value;

                _proxy = null;

            }

            get { return _password; }

        }

        public string Domain

        {

            // This setter leaves any cached proxy in place; the domain is used at the next rebuild
            // after another setter clears the cache.
            set { _domain = value; }

            get { return _domain; }

        }





        // class methods

        public virtual WebProxy GetProxy()

        {



            // If construction fails, the cache is reset to null and null is returned, so the next
            // call tries again.
            if (_proxy == null)

            {

                try { 
                _proxy = new WebProxy(_hostName, _Port);

                // Explicit credentials are used only when default credentials are off and a user
                // name exists; otherwise the proxy uses default credentials. The domain is passed
                // only when it is non-empty.
                if (!_useDefaultCredentials && !string.IsNullOrEmpty(UserName))

                {

                    if(String.IsNullOrEmpty(_domain))
                        _proxy.Credentials = new NetworkCredential(_username, _password);
                    else
                        _proxy.Credentials = new NetworkCredential(_username, _password, _domain);
                }

                else

                    _proxy.UseDefaultCredentials = true;

            }

            catch (Exception) { _proxy = null; }

            }

            return _proxy;

        }



    }

}
