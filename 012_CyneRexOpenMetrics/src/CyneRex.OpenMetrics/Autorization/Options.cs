/*
 * Holds the identity-provider address, which stays null until the assembly calls SetUri, and an
 * HTTP handler lifetime that defaults to two minutes.
 */
using System;

namespace CyneRex.OpenMetrics.Autorization
{
    public class IdPOptions
    {
        private Uri _uri;
        internal TimeSpan handlerLifetime = TimeSpan.FromMinutes(2);

        public IdPOptions()
        {
            
        }

        public Uri Uri
        {
            get { return _uri; }
        }

        internal void SetUri(Uri uri)
        {
            _uri = uri;
        }
    }
}
