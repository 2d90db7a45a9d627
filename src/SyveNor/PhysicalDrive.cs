/*
 * Creates one WMI helper for Win32_DiskDrive up front, then turns its objects into PropertyBag
 * instances: either all of them, in the order of its keys, or the first one whose Name matches.
 */
using System.Collections.Generic;
using System.Management;

namespace SyveNor
{
	class PhysicalDrive
	{
		WMI m_WMI;

		public PhysicalDrive()
		{
			m_WMI = new WMI( "Win32_DiskDrive" );
		}//ctor

		public List<PropertyBag> VolumeProperties()
		{
			List<PropertyBag> bags = new List<PropertyBag>();
			foreach( string key in m_WMI.WmiObjects.Keys )
			{
				bags.Add( VolumeProperties( key ) );
			}
			return bags;
		}

		private PropertyBag VolumeProperties( string key )
		{
			return m_WMI.GetPropertyBag( key );
		}

		public PropertyBag VolumePropertiesByName( string Key )
		{
			foreach( string w in m_WMI.WmiObjects.Keys )
			{
				if( m_WMI.WmiObjects[w]["Name"].ToString() == Key )
				{
					return VolumeProperties( w );
				}
			}
			// Null means no object's Name equals Key; the == comparison is ordinal and
			// case-sensitive.
			return null;
		}
	}
}
