/*
 * Turns a HelpProvider's context help on or off across a control tree, deciding for each control
 * by its exact runtime type name. EnableControlChildrenHelp walks the children, and
 * EnableControlHelp recurses back into panels and group boxes.
 */
using System;
using System.Windows.Forms;

namespace ZalraVio
{
	/// <summary>
	/// Класс обеспечивающий поддержку вывода вспомогательных сообщений из HTML файлов.
	/// </summary>
	public class nmHelpDriver
	{
		/// <summary>
		/// Включить или отключить разрешения вывода помощи рекурсивно по иерархии дочерних элементов.
		/// </summary>
		public static void EnableControlChildrenHelp(HelpProvider hp, Control ctlParent, bool bEnabled)
		{
			foreach(Control ctlC in ctlParent.Controls)
			{
				// When enabling, disabled children are skipped and keep their current setting;
				// when disabling, every child is reached.
				if(ctlC.Enabled || !bEnabled)
				{
					nmHelpDriver.EnableControlHelp(hp, ctlC, bEnabled);
				}
			}
		}
		/// <summary>
		/// Включить или отключить разрешения вывода помощи рекурсивно по иерархии дочерних элементов, руководствуясь при этом текущим состоянием владельца...
		/// </summary>
		public static void EnableControlChildrenHelp(HelpProvider hp , Control ctl)
		{
			nmHelpDriver.EnableControlChildrenHelp(hp, ctl, ctl.Enabled);
		}
		/// <summary>
		/// Включить или отключить разрешения вывода помощи для указанного объекта, руководствуясь своим собственным состоянием...
		/// </summary>
		public static void EnableControlHelp(HelpProvider hp, Control ctl, bool bEnabled)
		{
			Type type = ctl.GetType();
			string sType = type.ToString();
			// The full type name is matched exactly, so subclasses of Label, Panel or GroupBox are
			// not handled the way those types are.
			if(sType == "System.Windows.Forms.Label")
			{
				return;
			}
			// Only the direct base type is checked, so a control derived straight from UserControl
			// is left alone when enabling but has its help switched off when disabling.
			if(bEnabled && type.BaseType.ToString() == "System.Windows.Forms.UserControl")
			{
				return;
			}
			if(sType == "System.Windows.Forms.Panel" || sType == "System.Windows.Forms.GroupBox")
			{
				nmHelpDriver.EnableControlChildrenHelp(hp, ctl, bEnabled);
				return;
			}
			hp.SetShowHelp(ctl, bEnabled);
		}
		/// <summary>
		/// Включить или отключить разрешения вывода помощи указанного объекта, руководствуясь его собственным состоянием...
		/// </summary>
		public static void EnableControlHelp(HelpProvider hp, Control ctl)
		{
			nmHelpDriver.EnableControlHelp(hp, ctl, ctl.Enabled);
		}
		/// <summary>
		/// Установить разрешения вывода помощи в зависимости от разрешения использования данного элемента. 
		/// Полезно когда блокировку элементов производят не только присваивая неактивное состояние,
		/// но и путем смены настроек.
		/// </summary>
		public static void SwitchEnabledWithHelp(HelpProvider hp, Control ctl, bool bEnabled)
		{
			// Nothing changes when the control is already in the requested state, so help is
			// re-synced only on a real switch.
			if(ctl.Enabled == bEnabled)
			{
				return;
			}
			ctl.Enabled = bEnabled;
			nmHelpDriver.EnableControlHelp(hp, ctl);
		}
	}
}
