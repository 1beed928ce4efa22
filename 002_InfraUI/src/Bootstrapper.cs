/*
 * Builds one Unity container the first time Bootstrapper is touched, from
 * ~/Configuration/Unity.config, then CacheUnity.config, then every unity.config under ~/Areas. It
 * hands that container to the MVC controller factory and the Common Service Locator. Run then
 * registers MVC areas and executes every IBootstrapperTask the locator resolves, such as the
 * global filter registration.
 */
using System.Web.Mvc;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Unity.Configuration;
using System.Configuration;
using System.Web.Hosting;
using Microsoft.Practices.ServiceLocation;
using System.IO;

namespace Infra.UI
{
    public static class Bootstrapper
    {
        /// <summary>
        /// A static constructor runs once per AppDomain before Run executes, so the container
        /// exists before tasks are resolved. If it throws, the type cannot be used and later calls
        /// fail with TypeInitializationException.
        /// </summary>
        static Bootstrapper()
        {
            ConfigureContainer();
        }

        /// <summary>
        /// GetAllInstances on a Unity locator uses ResolveAll, which returns only named
        /// registrations, so a task registered without a name is not run.
        /// </summary>
        public static void Run()
        {
            // Register Areas
            AreaRegistration.RegisterAllAreas();

            // Run Bootstrap Tasks
            var tasks = ServiceLocator.Current.GetAllInstances<IBootstrapperTask>();
            foreach (var task in tasks)
            {
                task.Execute();
            }
        }

        #region Unity Configuration
        private static void ConfigureContainer()
        {
            var fileMap = new ExeConfigurationFileMap();
            fileMap.ExeConfigFilename = HostingEnvironment.MapPath("~/Configuration/Unity.config");
            var configuration = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);
            var section = (UnityConfigurationSection)configuration.GetSection(UnityConfigurationSection.SectionName);

            // Sections load in order into the same container, so the cache file and area files can
            // add to or replace registrations from Unity.config.
            var container = new UnityContainer().LoadConfiguration(section);
            var cachesection = (UnityConfigurationSection)ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = HostingEnvironment.MapPath("~/Configuration/CacheUnity.config") }, ConfigurationUserLevel.None).GetSection(UnityConfigurationSection.SectionName);
            container.LoadConfiguration(cachesection);
            // The controller factory reads its container from this static, so it must be set
            // before SetControllerFactory puts the factory into use.
            MvcUnityContainer.Container = container;

            ControllerBuilder.Current.SetControllerFactory(typeof(UnityControllerFactory));
            ServiceLocator.SetLocatorProvider(() => new UnityServiceLocator(container));

            #region Load Area Unity Configuration

            // Searches every subfolder of ~/Areas; a missing Areas folder makes GetFiles throw.
            // The file order is not fixed, so when two area files register the same type and name,
            // the one loaded last wins.
            var areasPath = Directory.GetFiles(HostingEnvironment.MapPath("~/Areas"), "unity.config", SearchOption.AllDirectories);

            foreach (var path in areasPath)
            {
                var sectionArea = (UnityConfigurationSection)ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = path }, ConfigurationUserLevel.None).GetSection(UnityConfigurationSection.SectionName);
                container.LoadConfiguration(sectionArea);
            }

            #endregion
        }
        #endregion
    }
}
