namespace SeedTCPlibv8.My
{
	internal sealed partial class MySettings : global::System.Configuration.ApplicationSettingsBase
	{
		private static MySettings defaultInstance = (MySettings)Synchronized(new MySettings());

		public static MySettings Default
		{
			get
			{
				return defaultInstance;
			}
		}
	}
}
