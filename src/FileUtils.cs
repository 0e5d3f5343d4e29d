/*
 * Turns a depot-style path into backslash form, so //depot/a/b.fbx gives \depot\a\b.fbx.
 */
using System;

namespace AutomationRenderConsole
{
    class FileUtils
    {
        public static string toLocalPath(string filename)
        {
            string local = filename.Replace("//", "\\");
            local = local.Replace("/", "\\");
            return local;
        }
    }
}
