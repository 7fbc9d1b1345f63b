#pragma warning disable 1591

namespace Attendance {
	
	
	/// <summary>
	///  生成的资源类
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource {
		
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public static void UpdateIdValues() {
		}
		
		public partial class Attribute {
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public partial class Drawable {
			
			// aapt resource value: 0x7f020000
			public const int att192x64 = 2130837504;
			
			// aapt resource value: 0x7f020001
			public const int att2 = 2130837505;
			
			// aapt resource value: 0x7f020002
			public const int att3 = 2130837506;
			
			// aapt resource value: 0x7f020003
			public const int attMain = 2130837507;
			
			// aapt resource value: 0x7f020004
			public const int Icon = 2130837508;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public partial class Id {
			
			// aapt resource value: 0x7f05000e
			public const int ImgButton = 2131034126;
			
			// aapt resource value: 0x7f05000d
			public const int analogClock1 = 2131034125;
			
			// aapt resource value: 0x7f05000b
			public const int btnBind = 2131034123;
			
			// aapt resource value: 0x7f05000f
			public const int btnGetLoc = 2131034127;
			
			// aapt resource value: 0x7f050008
			public const int btnSaveBind = 2131034120;
			
			// aapt resource value: 0x7f050015
			public const int btnSeeAttHistory = 2131034133;
			
			// aapt resource value: 0x7f050006
			public const int editTextPersonIDNo = 2131034118;
			
			// aapt resource value: 0x7f050003
			public const int editTextPhoneIDNo = 2131034115;
			
			// aapt resource value: 0x7f050011
			public const int latitude = 2131034129;
			
			// aapt resource value: 0x7f050009
			public const int linearLayout1 = 2131034121;
			
			// aapt resource value: 0x7f050012
			public const int longitude = 2131034130;
			
			// aapt resource value: 0x7f050013
			public const int provider = 2131034131;
			
			// aapt resource value: 0x7f050000
			public const int tableLayout1 = 2131034112;
			
			// aapt resource value: 0x7f050001
			public const int tableRow1 = 2131034113;
			
			// aapt resource value: 0x7f050004
			public const int tableRow2 = 2131034116;
			
			// aapt resource value: 0x7f050007
			public const int tableRow3 = 2131034119;
			
			// aapt resource value: 0x7f050005
			public const int textViewPersonIDNo = 2131034117;
			
			// aapt resource value: 0x7f050002
			public const int textViewPhoneIDNo = 2131034114;
			
			// aapt resource value: 0x7f05000c
			public const int textViewPhoneNo = 2131034124;
			
			// aapt resource value: 0x7f05000a
			public const int textViewWelcome = 2131034122;
			
			// aapt resource value: 0x7f050010
			public const int txtInfo = 2131034128;
			
			// aapt resource value: 0x7f050014
			public const int txtJ2J3 = 2131034132;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public partial class Layout {
			
			// aapt resource value: 0x7f030000
			public const int IDNoBind = 2130903040;
			
			// aapt resource value: 0x7f030001
			public const int Main = 2130903041;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public partial class String {
			
			// aapt resource value: 0x7f040001
			public const int ApplicationName = 2130968577;
			
			// aapt resource value: 0x7f040000
			public const int Hello = 2130968576;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
	}
}
#pragma warning restore 1591
