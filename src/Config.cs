/*
 * Holds the one shared configuration; init must run before anything reads mConfig.
 */
using RSG.Base.Configuration;

namespace AutomationRenderConsole
{
    class Config
    {
        public static IConfig mConfig;
        public static void init()
        {
            mConfig = ConfigFactory.CreateConfig();
        }
    }
}
