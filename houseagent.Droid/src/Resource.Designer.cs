#pragma warning disable 1591
[assembly: global::Android.Runtime.ResourceDesignerAttribute ("houseagent.Droid.Resource", IsApplication=true)]

namespace houseagent.Droid {
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("Xamarin.Android.Build.Tasks", "12.3.99.16")]
	public partial class Resource {
		
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
        public partial class Style {
            static Style() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Style() {
            }
        }
	}
}
#pragma warning restore 1591
