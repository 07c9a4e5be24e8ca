/*
 * Turns an enum value into display text: the Description attribute of its declared field if there
 * is one, otherwise the member name.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace CYTETEC.Utility
{
	public static class EnumHelper
	{
		public static String GetEnumDescription(Enum value)
		{
			FieldInfo fi = value.GetType().GetField(value.ToString());
			DescriptionAttribute[] attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
			return ((null != attributes) && (0 != attributes.Length)) ? attributes[0].Description : value.ToString();
		}
	}
}
