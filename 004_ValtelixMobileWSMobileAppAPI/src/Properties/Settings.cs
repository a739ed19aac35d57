using System.CodeDom.Compiler;
using System.Configuration;
using System.Diagnostics;

namespace Valtelix.Mobile.WSMobileAppAPI.Properties;
[GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
internal sealed class Settings : ApplicationSettingsBase
{
    private static Settings defaultInstance = (Settings)SettingsBase.Synchronized(new Settings());

    public static Settings Default => defaultInstance;

    [ApplicationScopedSetting]
    [DebuggerNonUserCode]
    [DefaultSettingValue("")]
    public string WS_DRS_Server => (string)this["WS_DRS_Server"];

    [ApplicationScopedSetting]
    [DebuggerNonUserCode]
    [DefaultSettingValue("")]
    public string WS_DRS_Database => (string)this["WS_DRS_Database"];

    [ApplicationScopedSetting]
    [DebuggerNonUserCode]
    [DefaultSettingValue("")]
    public string WS_DRS_User => (string)this["WS_DRS_User"];

    [ApplicationScopedSetting]
    [DebuggerNonUserCode]
    [DefaultSettingValue("")]
    public string WS_DRS_Password => (string)this["WS_DRS_Password"];

    [ApplicationScopedSetting]
    [DebuggerNonUserCode]
    [DefaultSettingValue("")]
    public string OMC_Server => (string)this["OMC_Server"];

    [ApplicationScopedSetting]
    [DebuggerNonUserCode]
    [DefaultSettingValue("")]
    public string OMC_Database => (string)this["OMC_Database"];

    [ApplicationScopedSetting]
    [DebuggerNonUserCode]
    [DefaultSettingValue("")]
    public string OMC_User => (string)this["OMC_User"];

    [ApplicationScopedSetting]
    [DebuggerNonUserCode]
    [DefaultSettingValue("")]
    public string OMC_Password => (string)this["OMC_Password"];

    [ApplicationScopedSetting]
    [DebuggerNonUserCode]
    [DefaultSettingValue("3")]
    public int ApplicationID => (int)this["ApplicationID"];
}
