using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace SeedTCPlibv8.My
{
	[StandardModule()]
	[HideModuleName()]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	internal sealed class MySettingsProperty
	{
		[global::System.ComponentModel.Design.HelpKeywordAttribute("My.Settings")]
		internal static global::SeedTCPlibv8.My.MySettings Settings
		{
			get
			{
				return global::SeedTCPlibv8.My.MySettings.Default;
			}
		}
	}
}
