using System;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;

namespace COMNtwrkHlprLibLib
{
	/// <summary>
	/// The class registration of the COM server COMNtwrkHlprLib.dll. On Windows the registry maps each
	/// CLSID to the server and CoCreateInstance finds it. Mono on Linux has no registry (nor ole32), but
	/// asks its ExtensibleClassFactory table for a creation callback before it calls CoCreateInstance:
	/// when this assembly is loaded, each coclass gets a callback there that takes the object from the
	/// server's DllGetClassObject, as CoCreateInstance would. Where the table does not exist (.NET on
	/// Windows) nothing is registered here.
	/// </summary>
	internal static class ClassRegistration
	{
		[DllImport("COMNtwrkHlprLib.dll")]
		private static extern int DllGetClassObject([In] ref Guid rclsid, [In] ref Guid riid, out IntPtr ppv);

		[ComImport]
		[Guid("00000001-0000-0000-C000-000000000046")]
		[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		private interface IClassFactory
		{
			void CreateInstance(IntPtr pUnkOuter, [In] ref Guid riid, out IntPtr ppvObject);
			void LockServer(bool fLock);
		}

		/// <summary>
		/// Mono looks a class up by its exact type; a class derived from a coclass (e.g. a singleton
		/// over COMNtwrkHlprClass) is served by the callback of the coclass it derives from.
		/// </summary>
		private sealed class ClassTable : Hashtable
		{
			public ClassTable(Hashtable registered) : base(registered) { }

			public override object this[object key]
			{
				get
				{
					for (Type t = key as Type; t != null; t = t.BaseType)
						if (ContainsKey(t))
							return base[t];
					return null;
				}
				set { base[key] = value; }
			}
		}

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Register()
		{
			FieldInfo table = typeof(ExtensibleClassFactory).GetField("hashtable", BindingFlags.NonPublic | BindingFlags.Static);
			if (table == null)
				return;
			ClassTable classes = new ClassTable((Hashtable)table.GetValue(null));
			foreach (Type coclass in new Type[] { typeof(MathParserClass), typeof(StateManagerClass), typeof(FontCOMHelperClass),
				typeof(nmLicenseClass), typeof(RegCodeHelperClass), typeof(DllFuncCallHprClass), typeof(sigmaLicServerCoreClass),
				typeof(sigmaLicClientCoreClass), typeof(sigmaTaskGeneratorClass), typeof(sigmaNLPacketGeneratorClass), typeof(COMNtwrkHlprClass) })
			{
				Guid clsid = coclass.GUID;
				classes[coclass] = new ObjectCreationDelegate(outer => CreateInstance(clsid));
			}
			table.SetValue(null, classes);
		}

		private static IntPtr CreateInstance(Guid clsid)
		{
			Guid iidClassFactory = typeof(IClassFactory).GUID;
			IntPtr pFactory;
			Marshal.ThrowExceptionForHR(DllGetClassObject(ref clsid, ref iidClassFactory, out pFactory));
			IClassFactory factory = (IClassFactory)Marshal.GetObjectForIUnknown(pFactory);
			Marshal.Release(pFactory);
			Guid iidUnknown = new Guid("00000000-0000-0000-C000-000000000046");
			IntPtr pObject;
			factory.CreateInstance(IntPtr.Zero, ref iidUnknown, out pObject);
			return pObject;
		}
	}
}

namespace System.Runtime.CompilerServices
{
	/// <summary>
	/// Marks the method the runtime calls when the module is loaded (net48 lacks the attribute).
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, Inherited = false)]
	internal sealed class ModuleInitializerAttribute : Attribute { }
}
