/*
 * Builds theme content through MonoGame's PipelineManager with the plug-in assembly loaded.
 * Callers use CreateManager for ad hoc processing, or Build for one shared on-disk build that
 * every test reuses.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework.Content.Pipeline;
using MonoGame.Framework.Content.Pipeline.Builder;
using XnaGuiContentPipeline;

namespace RensaRio.Tests.Support
{
    /// <summary>
    /// Runs the theme plug-in in MonoGame's PipelineManager, as mgcb does, on the small theme in
    /// Pipeline/Data.
    /// </summary>
    public static class ThemeBuilder
    {
        /// <summary>
        /// Guards the cached build, since xUnit may run test classes in parallel.
        /// </summary>
        private static readonly object gate = new object();
        /// <summary>
        /// Holds the folder of the finished build; it stays null until the first successful Build.
        /// </summary>
        private static string built;

        public static string DataDirectory
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Pipeline", "Data"); }
        }

        public static PipelineManager CreateManager(string outputDirectory)
        {
            // Intermediate files go under obj inside the output folder, so each manager's state
            // stays separate.
            PipelineManager manager = new PipelineManager(DataDirectory, outputDirectory, Path.Combine(outputDirectory, "obj"));
            // Build and processing errors reach the test as exceptions.
            manager.RethrowExceptions = true;
            // Loads the plug-in so the importer and processor names in a build resolve.
            manager.AddAssembly(typeof(UiThemeImporter).Assembly.Location);
            return manager;
        }

        public static OpaqueDataDictionary ColorTextures()
        {
            OpaqueDataDictionary parameters = new OpaqueDataDictionary();
            // Color format keeps mipmaps as PixelBitmapContent<Color>, which is what the tests
            // cast them to.
            parameters.Add("TextureFormat", "Color");
            return parameters;
        }

        /// <summary>
        /// Builds theme.uitheme once into a folder of its own, as Theme.xnb, and returns the folder.
        /// </summary>
        public static string Build()
        {
            lock (gate)
            {
                if (built == null)
                {
                    string output = Path.Combine(Path.GetTempPath(), "rensario-theme-" + Guid.NewGuid().ToString("N"));
                    CreateManager(output).BuildContent(Path.Combine(DataDirectory, "theme.uitheme"),
                        Path.Combine(output, "Theme.xnb"), "UiThemeImporter", "UiThemeProcessor", ColorTextures());
                    // This is set only after BuildContent returns, so a failed build is retried on
                    // the next call.
                    built = output;
                }
                return built;
            }
        }
    }
}
