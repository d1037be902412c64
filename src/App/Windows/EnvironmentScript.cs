using Util;
using Util.Scripting.JavaScript;
using Util.MonoMac.WebKit;
using MonoMac.Foundation;

namespace App.Windows
{
	/// <summary>
	/// Глобальный объект JsEnvironment в js.
	/// </summary>
	[JsClass("JsEnvironment")]
	internal sealed class EnvironmentScript : CNJsEnvironmentBase
	{
		readonly ApplicationScript applicationScript;
		
		public EnvironmentScript(ApplicationScript script) 
		{
			// Null script is rejected; the parameter name reported is jsApplicationController.
			Check.ArgumentNotNull(script, "jsApplicationController");
			applicationScript = script;
		}

		//При инициализации глобального объекта в js добавляем публичный объект app, который содержит наш ApplicationScript
		[Connect("app")]
		[JsProperty("app")]
		ApplicationScript App { get { return applicationScript; } } 
	}
}
