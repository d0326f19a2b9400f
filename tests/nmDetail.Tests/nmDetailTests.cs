using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using nmProjInfo;
using nmSharedConst;
using Xunit;

namespace Tests
{
    public class nmDetailTests
    {
        static nmDetailTests()
        {
            Ui.Init();
        }

        /// <summary>The controls of c and those its fields hold finalize no more: under Mono their finalizers
        /// would use the display after it is gone.</summary>
        static void NoFinalizers(object c, HashSet<object> seen)
        {
            if (c == null || !seen.Add(c)) return;
            GC.SuppressFinalize(c);
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance))
                if (typeof(System.ComponentModel.Component).IsAssignableFrom(f.FieldType)) NoFinalizers(f.GetValue(c), seen);
            if (c is Control ctl) foreach (Control k in ctl.Controls) NoFinalizers(k, seen);
        }

        // The detail area shows one view at a time: the project view (ncsRun) with the project's models,
        // then on the switch to the run status (ncsSettings) that view, the project view hidden.
        [Fact]
        public void SwitchesBetweenProjectAndStatusViews()
        {
            string dir = Run.TempDir();
            nmProjInfoCls.Default.Load(Path.Combine(dir, "none.ini"), Path.Combine(dir, "none2.ini"));
            var p = new nmProjInfoCls();
            nmProjInfoCls.ActiveProject = p;
            nmModelInfo m = p.Models.AddNew();
            m.ID = p.IdNew(); m.Name = "Beam"; m.LocalPath = "beam.exe";

            var form = new Form { Width = 800, Height = 600 };
            var detail = new nmDetail.nmDetailCtl { Dock = DockStyle.Fill };
            form.Controls.Add(detail);
            Ui.Show(form, () =>
            {
                // The host hands the settings key first, as nmMainCtl does.
                detail.RegLoadSettings(Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\nmDetail.Tests"));
                detail.ProjInfoUpdate(ref p);
                detail.ActivateControl(nmNvgState.ncsRun);
                Control project = detail.ControlByIndex(nmNvgState.ncsRun);
                Assert.IsType<nmProjSettings.nmProjSettingsCtl>(project);
                Assert.True(project.Visible);

                detail.ActivateControl(nmNvgState.ncsSettings);
                Assert.IsType<nmStatus.nmStatusCtl>(detail.ControlByIndex(nmNvgState.ncsSettings));
                Assert.True(detail.ControlByIndex(nmNvgState.ncsSettings).Visible);
                Assert.False(project.Visible);
                NoFinalizers(form, new HashSet<object>());
            });
        }
    }
}
