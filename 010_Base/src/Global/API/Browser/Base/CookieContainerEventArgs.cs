using System;

namespace Global.Browser
{
    /// <summary>
    /// Cookies passed between a cookie container and its browser instance, as a Netscape (Mozilla) cookies.txt file
    /// </summary>
    public class CookieContainerEventArgs : EventArgs
    {
        public byte[] Cookies { get; set; }
    }
}
