/*
 * Reads every public field of WinResConfig and, for each PackageComNamePair whose comName resolves
 * to a type, registers that type with the UIManager singleton.
 */
using System;
using System.Reflection;
using UnityEngine;

public class CSWindowRegister
{
	public static void Register()
	{
		var mgr = SingletonTemplate<UIManager>.Singleton;
		FieldInfo[] fields = typeof(WinResConfig).GetFields();
		foreach (FieldInfo field in fields)
		{
			var value = field.GetValue(null);
			if (value.GetType() == typeof(PackageComNamePair))
			{
				var type = Type.GetType(((PackageComNamePair)value).comName);
				if (type != null)
				{
					mgr.ReqisterWindowType(type);
				}
			}
		}
	}
}
