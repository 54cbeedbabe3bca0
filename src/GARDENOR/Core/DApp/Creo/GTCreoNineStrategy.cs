/*
 * Extends GTCreoNewStrategy but writes its own psf file and picks a different template resource.
 * Version parsing and registry discovery are inherited unchanged.
 */
using System;
using System.IO;
using System.Text;
using Shared.DApp.Generic;
using Shared.Enums;
using Api.Enums.ELROTRA;

namespace GARDENOR.Core.DApp.Creo
{
    internal class GTCreoNineStrategy: GTCreoNewStrategy
    {
        /// <summary>
        /// Overwrites gardenorPsf instead of appending, writing ASCII through a 64 KB buffer. The
        /// using block closes the file even when a write throws.
        /// </summary>
        public override void WritePsfKey(GTCreoApp app, string gardenorPsf)
        {
            using (TextWriter textWriter = new StreamWriter(gardenorPsf, false, Encoding.ASCII, 65536))
            {
                textWriter.WriteLine("// PTC - PSF file: gardenor");
                textWriter.WriteLine("//");
                textWriter.WriteLine("PRODUCT=" + app.AppDefinition.GetName());
                textWriter.WriteLine("DESC=Creo - GENIUS TOOLS Starter " + typeof(App).Assembly.GetName().Version);
                // The SHIPCODE line is omitted entirely when the definition has no shipcode,
                // rather than written empty.
                if (app.AppDefinition.Shipcode != null)
                    textWriter.WriteLine("SHIPCODE=" + app.AppDefinition.Shipcode);
                textWriter.WriteLine("CREO_COMMON_FILES=" + app.AppDefinition.GetCommonsDirRelative());

                textWriter.WriteLine("//");
                // MECH_HOME and the first RUN line refer to %MECH_LP%, which is declared here just
                // before them.
                textWriter.WriteLine("ENV=MECH_LP=%PRO_DIRECTORY%\\applications\\simulate");
                textWriter.WriteLine("ENV=MECH_HOME=%MECH_LP%\\%PRO_MACHINE_TYPE%");

                textWriter.WriteLine("RUN=\"%MECH_LP%\\install\\nt\\pro_mech_env.bat\"");
                textWriter.WriteLine(
                    "RUN=\"%PRO_DIRECTORY%\\%PRO_MACHINE_TYPE%\\nms\\nmsd.exe\" -noservice -timeout %NMSD_TIMEOUT% &");
                textWriter.WriteLine("RUN=\"%PRO_DIRECTORY%\\%PRO_MACHINE_TYPE%\\obj\\xtop.exe\"");
                // The closing comment lines mark where user-specific entries follow.
                textWriter.WriteLine("// USER - PSF");
                textWriter.WriteLine("// Add User specific environment or run applications below here");
            }
        }

        public override string GetWtTemplate() => "GARDENOR.Resources.db3_creo9.vm";
    }
}
