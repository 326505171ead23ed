/*
 * Reads and caches facts about the installed REF611 connectivity package, and gives access to the
 * product's property descriptor. The descriptor helpers look up PropertyDescriptorFactory by Name
 * on every call. The production-status reader and the document-path reader work the same way. Each
 * checks a static cache first. Otherwise it reads a value under HKEY_LOCAL_MACHINE through
 * ReadRegistryValueForConnpack, trying the 32-bit registry view and then the 64-bit view. The
 * result is cached only when a value was found, so a failed read is tried again on the next call.
 * All state is static and shared across the process.
 */
using System;
using System.Resources;
using Microsoft.Win32;

namespace DRAVEVIO.PCM.ObjectTypes.FI.Tiger.ObjectType
{
    public class ProductPropertyDescriptorLoader
    {
        /// <summary>
        /// Name is the factory key for the property descriptor and the tag put in every log
        /// message. IedType holds the same text.
        /// </summary>
        public const string Name = @"REF611";
        public const string IedType = @"REF611";

        /// <summary>
        /// Both install paths are subkeys of HKEY_LOCAL_MACHINE, opened in whichever registry view
        /// the caller passes to ReadRegistryValueForConnpack.
        /// </summary>
        private const string ConnpackInstallRegistryPath = @"SOFTWARE\DRAVEVIO\Products\SA Connectivity Packages\REF611\2.0";
        private const string ConnpackDocumentInstallRegistryPath = @"SOFTWARE\DRAVEVIO\Products\Connpack Documentation\REF611\2.0";
        private const string ProductStatusRegistryKeyName = "ProductStatus";
        private const string DocumentPathKeyName = "DocumentPath";

        /// <summary>
        /// Null means the status has not been read yet, not false. It stays null until a
        /// ProductStatus value is actually found.
        /// </summary>
        private static bool? ProductionStatusKeyValue = null;
        /// <summary>
        /// Empty or whitespace means not yet read, so GetConnpackDocumentInstallPath reads the
        /// registry again in that case.
        /// </summary>
        static string DocumentPathKeyValue = string.Empty;

        public static IPropertyDescriptor GetPropertyDescriptor()
        {
            return PropertyDescriptorFactory.GetPropertyDescriptor(Name);
        }

        /// <summary>
        /// Retrieves the name of the default IED Revision
        /// from property descriptor.
        /// </summary>
        public static string DefaultRevision()
        {
            // Turns the descriptor's default revision into a string. PropertyHandler uses it as
            // the starting revision of each instance.
            return PropertyDescriptorFactory.GetPropertyDescriptor(Name).GetDefaultRevision().ToString();
        }

        public static string DefaultConnPackVersion()
        {
            // Makes two factory lookups, one here and one inside DefaultRevision, and returns the
            // connpack version for the default revision.
            return PropertyDescriptorFactory.GetPropertyDescriptor(Name).GetConnPackVersion(DefaultRevision());
        }

        /// <summary>
        /// Public mutable static flag. It is false until some caller sets it, and this class never
        /// reads it.
        /// </summary>
        public static bool HasLDTool = false;

        public static bool IsConnpackInstalledProductionStatus()
        {
            // Defaults to true, so when neither registry view has the value the package is
            // reported as production.
            bool returnValue = true;
            if (ProductionStatusKeyValue == null)
            {
                // The 32-bit view is read first. The 64-bit view is tried only when that gives
                // null, which covers a missing key, a missing value and a caught read error.
                object connpackProductStatus = ReadRegistryValueForConnpack(ConnpackInstallRegistryPath, ProductStatusRegistryKeyName, RegistryView.Registry32);
                if (connpackProductStatus == null)
                {
                    connpackProductStatus = ReadRegistryValueForConnpack(ConnpackInstallRegistryPath, ProductStatusRegistryKeyName, RegistryView.Registry64);
                }

                if (connpackProductStatus != null)
                {
                    string productStatus = connpackProductStatus.ToString();
                    var msg = new DRAVEVIO.PCM.Utility.Exceptions.PCMToolMessage(string.Format("[{0}], Product status [{1}]", Name, productStatus), DRAVEVIO.PCM.Utility.Logging.Category.Debug);
                    // The match ignores case. "PRODUCTION" or "production" gives true; any other
                    // text, such as "Beta", gives false. Either answer is cached for later calls.
                    if (productStatus.Equals("PRODUCTION", StringComparison.OrdinalIgnoreCase))
                    {
                        ProductionStatusKeyValue = true;
                    }
                    else
                    {
                        ProductionStatusKeyValue = false;
                    }

                    returnValue = ProductionStatusKeyValue.Value;
                }
                else 
                {
                    // Nothing is cached on this path. This call returns the default true, and the
                    // next call reads the registry again.
                    var msg = new DRAVEVIO.PCM.Utility.Exceptions.PCMToolMessage(string.Format("Error reading installed connpack Product status for {0}", Name), DRAVEVIO.PCM.Utility.Logging.Category.Error);
                }

            }
            else
            { 
                // Cached answer from an earlier successful read; the registry is not read again.
                returnValue = ProductionStatusKeyValue.Value;
            }

            return returnValue;
        }

        public static string GetConnpackDocumentInstallPath()
        {
            if (string.IsNullOrWhiteSpace(DocumentPathKeyValue))
            {
                // Same two-view order as the status reader: 32-bit first, then 64-bit.
                object docPathRegistry = ReadRegistryValueForConnpack(
                    ConnpackDocumentInstallRegistryPath, DocumentPathKeyName, RegistryView.Registry32);

                if (docPathRegistry == null)
                {
                    docPathRegistry = ReadRegistryValueForConnpack(
                        ConnpackDocumentInstallRegistryPath, DocumentPathKeyName, RegistryView.Registry64);
                }

                if (docPathRegistry != null)
                {
                    // Stored through ToString, so a non-string registry value is cached as its
                    // text form.
                    DocumentPathKeyValue = docPathRegistry.ToString();
                    var msg = new DRAVEVIO.PCM.Utility.Exceptions.PCMToolMessage(
                        string.Format("[{0}], Installed Document Path [{1}]", Name, DocumentPathKeyValue), 
                        DRAVEVIO.PCM.Utility.Logging.Category.Debug);
                }
                else
                {
                    // Unlike the status reader, this failure is logged at Debug category. The
                    // method then returns the still-empty cache.
                    var msg = new DRAVEVIO.PCM.Utility.Exceptions.PCMToolMessage(
                        string.Format("Error reading installed connpack document path for {0}", Name), 
                        DRAVEVIO.PCM.Utility.Logging.Category.Debug);
                }
            }
            return DocumentPathKeyValue;
        }

        /// <summary>
        /// Reads the connpack registry for specified key: KeyName.
        /// </summary>
        private static object ReadRegistryValueForConnpack(string KeyPath, string KeyName, RegistryView readRegistryView)
        {
            object RetObject = null;
            try
            {
                // Opens HKEY_LOCAL_MACHINE in the requested view. OpenSubKey returns null for a
                // missing key path and GetValue returns null for a missing value name, so both
                // cases give null without an exception.
                RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, readRegistryView);
                if (baseKey != null)
                {
                    RegistryKey subKey = baseKey.OpenSubKey(KeyPath);
                    if (subKey != null)
                    {
                        RetObject = subKey.GetValue(KeyName);
                    }
                }
            }
            catch (ArgumentException argExc)
            {
                // Each of the five caught exception types is logged at Error category with its
                // stack trace and turns into a null result. Any other exception type reaches the
                // caller.
                var msg = new DRAVEVIO.PCM.Utility.Exceptions.PCMToolMessage(string.Format("[{0}] ReadRegistryValueForConpack ArgumentException {1}", Name, argExc.StackTrace), DRAVEVIO.PCM.Utility.Logging.Category.Error);
                RetObject = null;
            }
            catch (System.ObjectDisposedException objEx)
            {
                var msg = new DRAVEVIO.PCM.Utility.Exceptions.PCMToolMessage(string.Format("[{0}] ReadRegistryValueForConpack ObjectDisposedException {1}", Name, objEx.StackTrace), DRAVEVIO.PCM.Utility.Logging.Category.Error);
                RetObject = null;
            }
            catch (System.Security.SecurityException secEx)
            {
                var msg = new DRAVEVIO.PCM.Utility.Exceptions.PCMToolMessage(string.Format("[{0}] ReadRegistryValueForConpack SecurityException {1}", Name, secEx.StackTrace), DRAVEVIO.PCM.Utility.Logging.Category.Error);
                RetObject = null;
            }
            catch (UnauthorizedAccessException unAccEx)
            {
                var msg = new DRAVEVIO.PCM.Utility.Exceptions.PCMToolMessage(string.Format("[{0}] ReadRegistryValueForConpack UnauthorizedAccessException {1}", Name, unAccEx.StackTrace), DRAVEVIO.PCM.Utility.Logging.Category.Error);
                RetObject = null;
            }
            catch (System.IO.IOException ioEx)
            {
                var msg = new DRAVEVIO.PCM.Utility.Exceptions.PCMToolMessage(string.Format("[{0}] ReadRegistryValueForConpack IOException {1}", Name, ioEx.StackTrace), DRAVEVIO.PCM.Utility.Logging.Category.Error);
                RetObject = null;
            }
            return RetObject;
        }
    }
}
