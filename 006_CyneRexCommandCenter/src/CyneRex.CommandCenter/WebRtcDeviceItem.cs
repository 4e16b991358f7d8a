using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using CyneRex.InterfacesLibrary.Enums.Browser;

namespace CyneRex.CommandCenter
{
  /// <summary>Describes basic operations with WebRtc device.</summary>
  /// <since>12.3.0.1849.</since>
  /// <version>12.3.0.1849</version>
  public class WebRtcDeviceItem : IEquatable<WebRtcDeviceItem>
  {
    /// <summary>Gets or sets device name.</summary>
    /// <since>12.3.0.1849</since>
    /// <version>12.3.0.1849</version>
    [DataMember]
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets device id
    /// </summary>
    /// <since>12.3.0.1849</since>
    /// <version>12.3.0.1849</version>
    [DataMember]
    public string Id { get; set; }

    /// <summary>Gets or sets device kind.</summary>
    /// <since>12.3.0.1849</since>
    /// <version>12.3.0.1849</version>
    [DataMember]
    public WebRtcDeviceKind Kind { get; set; }
    
    /// <summary>
    /// Initializes a new instance of the <see cref="WebRtcDeviceItem"/> class.
    /// </summary>
    /// <since>12.3.0.1849</since>
    /// <version>12.3.0.1849</version>
    /// <seealso cref="WebRtcDeviceItem"/>
    public WebRtcDeviceItem() 
    {
    }

    /// <summary>Initializes a new instance of the <see cref="WebRtcDeviceItem"/> class.</summary>
    /// <param name="device">String input of device info.</param>
    /// <since>12.3.0.1849</since>
    /// <version>12.3.0.1849</version>
    /// <seealso cref="WebRtcDeviceItem"/>
    internal WebRtcDeviceItem(string device)
    {
      Parse(this, device);
    }

    /// <summary>Initializes a new instance of the <see cref="WebRtcDeviceItem"/> class.</summary>
    /// <param name="name">Name of device.</param>
    /// <param name="id">Id of device.</param>
    /// <param name="kind">Kind of device.</param>
    /// <since>12.3.0.1849</since>
    /// <version>12.3.0.1849</version>
    /// <seealso cref="WebRtcDeviceItem"/>
    /// <example>
    ///   <note>This example how to create new WebRtcDeviceItem .</note>
    ///   <code language="CSharp">
    ///  file ProfileSettings;
    ///  ProfileSettings = new OsfMan();
    ///  var newdevice = new WebRtcDeviceItem("testDevice", "notImportatntIDHere", WebRtcDeviceKind.audioinput);
    ///  var settingsWebrtc = ProfileSettings.WebRtcDevices;
    ///  settingsWebrtc.Add(newdevice);
    ///  ProfileSettings.WebRtcDevices = settingsWebrtc;
    ///  instance.SetOsLike("win");
    ///  instance.ConfigSaveMode = ConfigSaveActionMode.OffALL;
    ///  instance.SetSettings(ProfileSettings);
    ///  instance.Launch();
    ///   </code>
    /// </example>
    public WebRtcDeviceItem(string name, string id, WebRtcDeviceKind kind)
    {
      Name = name;
      Id = id;
      Kind = kind;
    }

    /// <summary>Check if object is equal.</summary>
    /// <param name="other">WebRtcDeviceItem object.</param>
    /// <returns>True if object is same, false otherwise.</returns>
    /// <since>12.3.0.1849</since>
    /// <version>12.3.0.1849</version>
    public bool Equals(WebRtcDeviceItem other)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      if (string.Equals(Name, other.Name) && string.Equals(Id, other.Id))
      {
        return Kind.Equals(other.Kind);
      }

      return false;
    }

    /// <summary>Check if object is equal.</summary>
    /// <param name="obj">Object for compare.</param>
    /// <returns>True if object is same, false otherwise.</returns>
    /// <since>12.3.0.1849</since>
    /// <version>12.3.0.1849</version>
    public override bool Equals(object obj)
    {
      if (obj == null)
      {
        return false;
      }

      if (ReferenceEquals(this, obj))
      {
        return true;
      }

      if (obj.GetType() != typeof(WebRtcDeviceItem))
      {
        return false;
      }

      return Equals((WebRtcDeviceItem) obj);
    }

    /// <summary>
    /// Converts object to string.
    /// </summary>
    /// <returns>Object as string.</returns>
    /// <since>12.3.0.1849</since>
    /// <version>12.3.0.1849</version>
    public override string ToString()
    {
      return string.Format("{0}¶{1}¶{2}", Kind, Name, Id);
    }

    /// <summary>Convert string input args to object.</summary>
    /// <param name="value">A string input.</param>
    /// <returns>WebRtcDeviceItem object.</returns>
    /// <since>12.3.0.1849</since>
    /// <version>12.3.0.1849</version>
    public static WebRtcDeviceItem Parse(string value)
    {
      var param = new WebRtcDeviceItem();
      Parse(param, value);
      return param;
    }

    /// <summary>
    /// Convert input string to object.
    /// </summary>
    /// <param name="target">WebRtcDeviceItem object.</param>
    /// <param name="device">String input.</param>
    /// <since>12.3.0.1849</since>
    /// <version>12.3.0.1849</version>
    private static void Parse(WebRtcDeviceItem target, string device)
    {
      var fields = device.Split(new[] {"¶"}, StringSplitOptions.None);
      if (fields.Length < 3)
      {
        return;
      }

      target.Kind = (WebRtcDeviceKind) Enum.Parse(typeof(WebRtcDeviceKind), fields[0], true);
      target.Name = fields[1];
      target.Id = fields[2];
    }
  }
}
