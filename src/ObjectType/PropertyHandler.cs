/*
 * Holds the hardware and order-code properties of a REF611 object for a property grid, with labels
 * and categories taken from the Dyn_TigerObject resources. Each instance starts with the IED type
 * and the default revision from ProductPropertyDescriptorLoader, so creating one performs a
 * property-descriptor lookup. The nested LocalizableCategoryAttribute turns category keys such as
 * CaLbl_Hardware into localized text through the shared static ResourceManager.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Resources;
using DRAVEVIO.PCM.Data.ConfigDataStructures;
using DRAVEVIO.PCM.Data.ConfigDataStructures.TaggedID;
using DRAVEVIO.PCM.Data.EnumTypes;
using DRAVEVIO.PCM.ObjectTypes.FI;
using DRAVEVIO.PCM.ObjectTypes.FI.Tiger;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.MemoryHandling;

namespace DRAVEVIO.PCM.ObjectTypes.FI.Tiger.ObjectType
{

    public class PropertyHandler
    {
        /// <summary>
        /// Static, so it is shared by all instances and by LocalizableCategoryAttribute. Resources
        /// are read from the executing assembly.
        /// </summary>
        static ResourceManager ResMngr = new ResourceManager("DRAVEVIO.PCM.ObjectTypes.FI.Tiger.Dyn_TigerObject", Assembly.GetExecutingAssembly());

        private string tigType = ProductPropertyDescriptorLoader.IedType;
        /// <summary>
        /// Set once when the instance is created. A later change of the descriptor's default
        /// revision does not reach an existing instance.
        /// </summary>
        private string revisionTig = ProductPropertyDescriptorLoader.DefaultRevision();
        private string orderCodeTiger = @"";
        private string productTypeCodeTiger = @"";


        /// <summary>
        /// Browsable(false) hides this property from the grid, but code can still set it.
        /// </summary>
        [PropertyHandler.LocalizableCategory(@"CaLbl_Hardware")]
        [GlobalizedProperty("PrLbl_IEDType", Table = "Dyn_TigerObject.resx")]
        [Browsable(false)]
        public string IEDType
        {
            get { return this.tigType; }
            set { this.tigType = value; }
        }


        
        [PropertyHandler.LocalizableCategory(@"CaLbl_Hardware")]
        [GlobalizedProperty("PrLbl_Revision", Table = "Dyn_TigerObject.resx")]
        [Browsable(false)]
        public string RevisionTiger
        {
            get
            {
                return revisionTig;
            }
            set
            {
                revisionTig = value;
            }
        }

        /// <summary>
        /// ReadOnly(true) shows the order code in the grid but stops the user from editing it. Code
        /// can still assign it.
        /// </summary>
        [PropertyHandler.LocalizableCategory(@"CaLbl_OrderCode")]
        [GlobalizedProperty("PrLbl_OrderCode", Table = "Dyn_TigerObject.resx")]
        [ReadOnly(true)]
        public string OrderCode
        {
            get
            {
                return orderCodeTiger;
            }
            set
            {
                orderCodeTiger = value;
            }
        }

        [PropertyHandler.LocalizableCategory(@"CaLbl_OrderCode")]
        [GlobalizedProperty("PrLbl_ProductTypeCode", Table = "Dyn_TigerObject.resx")]
        [ReadOnly(true)]
        [Browsable(false)]
        public string ProductTypeCode 
        {
            get
            {
                return productTypeCodeTiger;
            }
            set
            {
                productTypeCodeTiger = value;
            }
        }

        [Browsable(false)]
        public string ConPackRevision
        {
            // Fixed text that does not depend on RevisionTiger or on the descriptor.
            get { return @"6.1"; }
        }

        [Browsable(false)]
        public string ConPackBuild
        {
            get { return string.Empty; }
        }

        [AttributeUsage(AttributeTargets.Property)]
        internal class LocalizableCategoryAttribute : CategoryAttribute
        {
            public LocalizableCategoryAttribute(string name) : base(name)
            { }

            /// <summary>
            /// CategoryAttribute calls this when its Category is first read. If ResMngr returns
            /// null because the key is missing, the key itself is kept as the category name.
            /// </summary>
            protected override string GetLocalizedString(string val)
            {
                return ResMngr.GetString(val);
            }
        }
    }
}
