/*
 * Loads every instance of the named WMI class whose Status is 'OK' from the default local scope
 * when constructed. Each instance is stored under its ToString text, and GetPropertyBag later
 * turns one of them into a PropertyBag. That bag holds its regular properties under the group
 * "Standard" and its system properties under "System", each marked read-only. Construction must
 * come first, and the key must be one found in WmiObjects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.ComponentModel;

namespace SyveNor
{
    class WMI
    {
        public Dictionary<string, ManagementObject> WmiObjects
        {
            get { return m_WmiObjects; }
            set { m_WmiObjects = value; }
        }
        Dictionary<string, ManagementObject> m_WmiObjects;

        public WMI(string ObjectName)
        {
            ManagementScope oMs = new ManagementScope();
            // The class name is pasted into the query text, and only instances reporting Status
            // 'OK' are returned.
            ObjectQuery oQuery = new ObjectQuery("SELECT * from " + ObjectName + " where Status='OK'");

            //Connecto to our Searcher
            ManagementObjectSearcher oSearcher = new ManagementObjectSearcher(oMs, oQuery);

            //Get the resultant collection to use
            ManagementObjectCollection oReturnCollection = oSearcher.Get();

            Dictionary<string, ManagementObject> result = new Dictionary<string, ManagementObject>();

            foreach (ManagementObject entry in oReturnCollection)
            {
                // Dictionary.Add throws if two instances give the same text, which ends
                // construction.
                result.Add(entry.ToString(), entry);
            }
            m_WmiObjects = result;

        }


        public PropertyBag GetPropertyBag(string Key)
        {
            //Create a new PropertyBag
            PropertyBag CommonPropertiesBag = new PropertyBag();

            // An unknown key throws KeyNotFoundException.
            ManagementObject entry = m_WmiObjects[Key];

            PropertyDataCollection properties = entry.Properties;
            PropertyDataCollection SystemProperties = entry.SystemProperties;


            //Add system properties to the bag
            AddPropertiesToBag(CommonPropertiesBag,"Standard",properties);
            AddPropertiesToBag(CommonPropertiesBag, "System", SystemProperties);

            return CommonPropertiesBag;

        }


        /// <summary>
        /// Adds one read-only PropertySpec per property to the bag, using the given group name and
        /// passing the WMI value as it is.
        /// </summary>
        private void AddPropertiesToBag(PropertyBag CommonPropertiesBag,  string GroupName,PropertyDataCollection pdc)
        {
            //Loop through the collection
            foreach (PropertyData pdc1 in pdc)
            {
                //Is  it an array ?
                if (pdc1.IsArray == true)
                {
                    PropertySpec CommonPropertySpec;

                    // String, SInt32 and UInt16 arrays each have a case; any other array type is
                    // declared as string[].
                    switch (pdc1.Type)
                    {
                        case CimType.String:
                            CommonPropertySpec = new PropertySpec(pdc1.Name, typeof(string[]), GroupName, pdc1.Name, pdc1.Value, "", typeof(DateTimeConverter));
                            CommonPropertySpec.Attributes = new System.Attribute[] { ReadOnlyAttribute.Yes };
                            CommonPropertiesBag.Properties.Add(CommonPropertySpec);
                            break;
                        case CimType.SInt32:
                            CommonPropertySpec = new PropertySpec(pdc1.Name, typeof(uint[]), GroupName, pdc1.Name, pdc1.Value, "",typeof(DateTimeConverter ));
                            CommonPropertySpec.Attributes = new System.Attribute[] { ReadOnlyAttribute.Yes };

                            CommonPropertiesBag.Properties.Add(CommonPropertySpec);
                            break;
                        case CimType.UInt16:
                            CommonPropertySpec = new PropertySpec(pdc1.Name, typeof(ushort[]), GroupName, pdc1.Name, pdc1.Value, "", typeof(DateTimeConverter));
                            CommonPropertySpec.Attributes = new System.Attribute[] { ReadOnlyAttribute.Yes };
                            CommonPropertiesBag.Properties.Add(CommonPropertySpec);
                            break;
                        default:
                            CommonPropertySpec = new PropertySpec(pdc1.Name, typeof(string[]), GroupName, pdc1.Name, pdc1.Value, "", typeof(DateTimeConverter));
                            CommonPropertySpec.Attributes = new System.Attribute[] { ReadOnlyAttribute.Yes };
                            CommonPropertiesBag.Properties.Add(CommonPropertySpec);
                            break;

                   }

                }
                else
                {
                    // Non-array properties are always declared as string, whatever their CIM type.
                    PropertySpec CommonPropertySpec = new PropertySpec(pdc1.Name, typeof(string ), GroupName, pdc1.Name, pdc1.Value, "",typeof (DateTimeConverter ));
                    CommonPropertySpec.Attributes = new System.Attribute[] { ReadOnlyAttribute.Yes };

                    CommonPropertiesBag.Properties.Add(CommonPropertySpec);
                }
            }
        }

    }
}
