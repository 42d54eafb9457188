/*
 * Builds folder paths under the current user's Personal special folder, in a subfolder named after
 * the executing assembly's AssemblyProduct attribute. The template and document folders append a
 * fixed subfolder name to that root, and every property recomputes its path on each read.
 */
using System;
using System.Reflection;

namespace BrareLia.Base
{
	public class LogIIFolder
	{
        public static string RootFolder
        {
            get
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                AssemblyProductAttribute product = (AssemblyProductAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyProductAttribute));
                // The root is the Personal folder, a backslash and the product name; for a product
                // named "X" it is "<Personal>\X", and TemplateFolder becomes
                // "<Personal>\X\Certificate Templates".
                return System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + @"\" + product.Product;
            }
        }

        public static string TemplateFolder
        {
            get
            {
                return RootFolder + @"\Certificate Templates";
            }
        }

        public static string DocumentFolder
        {
            get
            {
                return RootFolder + @"\Documents";
            }
        }

        public static void SetCustomTemplate() 
        {
            
        }
	}
}
