namespace nmChart.Properties {
  
	/// <summary>
	///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
	/// </summary>
	// Этот класс был автоматически создан при помощи StronglyTypedResourceBuilder
	// класс с помощью таких средств, как ResGen или Visual Studio.
	// Чтобы добавить или удалить член, измените файл .ResX, а затем перезапустите ResGen
	// с параметром /str или перестройте свой VS-проект.
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	internal class Resources {
		
		private static global::System.Resources.ResourceManager resourceMan;
		
		private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
		/// <summary>
		///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null)) {
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("nmChart.Properties.Resources", typeof(Resources).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		
		/// <summary>
		///   Перезаписывает свойство CurrentUICulture текущего потока для всех
		///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture {
			get {
				return resourceCulture;
			}
			set {
				resourceCulture = value;
			}
		}
		
		/// <summary>
		///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
		/// </summary>
		internal static global::System.Drawing.Bitmap Ap {
			get {
				object obj = ResourceManager.GetObject("Ap", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		/// <summary>
		///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
		/// </summary>
		internal static global::System.Drawing.Bitmap Ap_s {
			get {
				object obj = ResourceManager.GetObject("Ap_s", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		/// <summary>
		///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
		/// </summary>
		internal static global::System.Drawing.Bitmap calc_check_off_24 {
			get {
				object obj = ResourceManager.GetObject("calc_check_off_24", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		/// <summary>
		///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
		/// </summary>
		internal static global::System.Drawing.Bitmap calc_check_on_24 {
			get {
				object obj = ResourceManager.GetObject("calc_check_on_24", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		/// <summary>
		///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
		/// </summary>
		internal static global::System.Drawing.Bitmap chart_export {
			get {
				object obj = ResourceManager.GetObject("chart_export", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		/// <summary>
		///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
		/// </summary>
		internal static global::System.Drawing.Bitmap eye_no16 {
			get {
				object obj = ResourceManager.GetObject("eye_no16", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		/// <summary>
		///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
		/// </summary>
		internal static global::System.Drawing.Bitmap eye_yes16 {
			get {
				object obj = ResourceManager.GetObject("eye_yes16", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		/// <summary>
		///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
		/// </summary>
		internal static global::System.Drawing.Bitmap eye16 {
			get {
				object obj = ResourceManager.GetObject("eye16", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		/// <summary>
		///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
		/// </summary>
		internal static global::System.Drawing.Bitmap gray_loop {
			get {
				object obj = ResourceManager.GetObject("gray_loop", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		/// <summary>
		///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
		/// </summary>
		internal static global::System.Drawing.Bitmap loop_icon_11228_16 {
			get {
				object obj = ResourceManager.GetObject("loop-icon-11228_16", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		/// <summary>
		///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
		/// </summary>
		internal static global::System.Drawing.Bitmap menu {
			get {
				object obj = ResourceManager.GetObject("menu", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		/// <summary>
		///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
		/// </summary>
		internal static global::System.Drawing.Bitmap menu16 {
			get {
				object obj = ResourceManager.GetObject("menu16", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		/// <summary>
		///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
		/// </summary>
		internal static global::System.Drawing.Bitmap menu2 {
			get {
				object obj = ResourceManager.GetObject("menu2", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		/// <summary>
		///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
		/// </summary>
		internal static global::System.Drawing.Bitmap model_exec_bottom {
			get {
				object obj = ResourceManager.GetObject("model_exec_bottom", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		/// <summary>
		///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
		/// </summary>
		internal static global::System.Drawing.Bitmap model_run_top {
			get {
				object obj = ResourceManager.GetObject("model_run_top", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		/// <summary>
		///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
		/// </summary>
		internal static global::System.Drawing.Bitmap run16 {
			get {
				object obj = ResourceManager.GetObject("run16", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		/// <summary>
		///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
		/// </summary>
		internal static global::System.Drawing.Bitmap run18 {
			get {
				object obj = ResourceManager.GetObject("run18", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		/// <summary>
		///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
		/// </summary>
		internal static global::System.Drawing.Bitmap save {
			get {
				object obj = ResourceManager.GetObject("save", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		/// <summary>
		///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
		/// </summary>
		internal static global::System.Drawing.Bitmap save2 {
			get {
				object obj = ResourceManager.GetObject("save2", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		/// <summary>
		///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
		/// </summary>
		internal static global::System.Drawing.Bitmap saveHS {
			get {
				object obj = ResourceManager.GetObject("saveHS", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		/// <summary>
		///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
		/// </summary>
		internal static global::System.Drawing.Bitmap saveHS_grayscale {
			get {
				object obj = ResourceManager.GetObject("saveHS-grayscale", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		/// <summary>
		///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
		/// </summary>
		internal static global::System.Drawing.Bitmap status_approximation_off {
			get {
				object obj = ResourceManager.GetObject("status_approximation_off", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		/// <summary>
		///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
		/// </summary>
		internal static global::System.Drawing.Bitmap status_approximation_on {
			get {
				object obj = ResourceManager.GetObject("status_approximation_on", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		/// <summary>
		///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
		/// </summary>
		internal static global::System.Drawing.Bitmap status_model_load {
			get {
				object obj = ResourceManager.GetObject("status_model_load", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		/// <summary>
		///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
		/// </summary>
		internal static global::System.Drawing.Bitmap status_model_run {
			get {
				object obj = ResourceManager.GetObject("status_model_run", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		/// <summary>
		///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
		/// </summary>
		internal static global::System.Drawing.Bitmap А_re {
			get {
				object obj = ResourceManager.GetObject("А_re", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
	}
}
