/*
 * Defines a callback signature inside the partial CYMERELFavoriteSettingsUtils class.
 */
using System;
using System.Xml.Serialization;
using System.Windows;
using System.Security.Cryptography;
using RENTAVEX.Model.MyObject;
using Microsoft.CSharp.RuntimeBinder;
using System.Runtime.CompilerServices;
using System.Dynamic;

namespace RENTAVEX.Controller.MyAction
{
    public partial class CYMERELFavoriteSettingsUtils
    {
        /// <summary>
        /// Handlers receive a TELRORIX.SYN_DHUSER_PROFILE value plus an untyped payload passed as
        /// Object.
        /// </summary>
        public delegate void EventSynDHUserProfileComplete(TELRORIX.SYN_DHUSER_PROFILE syn, Object data);
    }
}
