// Stand-in for the office programs' shared types (Microsoft.Office.Core), which can't be had here:
// the enums the program names.
namespace Microsoft.Office.Core
{
    public enum MsoAutomationSecurity { msoAutomationSecurityLow = 1, msoAutomationSecurityByUI = 2, msoAutomationSecurityForceDisable = 3 }

    public enum MsoTriState { msoTrue = -1, msoFalse = 0, msoCTrue = 1, msoTriStateToggle = -3, msoTriStateMixed = -2 }
}
