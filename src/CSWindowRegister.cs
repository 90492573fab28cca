using System;
using System.Reflection;
using UnityEngine;

public class CSWindowRegister
{
	public static void Register()
	{
		var mgr = SingletonTemplate<UIManager>.Singleton;
		// Every static PackageComNamePair field whose comName resolves through Type.GetType is
		// registered as a window type. Names that do not resolve are skipped.
		FieldInfo[] properties = typeof(WinResConfig).GetFields();
		foreach (FieldInfo pro in properties)
		{
			var _value = pro.GetValue(null);
			if (_value.GetType() == typeof(PackageComNamePair))
			{
				var _type = Type.GetType(((PackageComNamePair)_value).comName);
				if (_type != null)
				{
					mgr.ReqisterWindowType(_type);
				}
			}
		}
	}
}
