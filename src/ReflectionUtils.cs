/*
 * Looks up instance fields, public or not, on an ObstacleMotorCS object by name, accepting a field
 * only when it carries an ObstacleMotorCS custom attribute and its declared type matches the
 * requested type exactly. GetField memoizes each lookup per runtime type and name in a static
 * dictionary, while GetFieldValue reflects afresh on each call and returns the given default on
 * any mismatch.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

public class ReflectionUtils
{
    private static Dictionary<Type, Dictionary<string, FieldInfo>> cachedFieldsDataSerializable = new Dictionary<Type, Dictionary<string, FieldInfo>>();
    public static FieldInfo GetField(ObstacleMotorCS dataSerializable, string name, Type type)
    {
        if (dataSerializable != null)
        {
            Type dataType = dataSerializable.GetType();

            FieldInfo field;
            if (cachedFieldsDataSerializable.ContainsKey(dataType) && cachedFieldsDataSerializable[dataType].ContainsKey(name))
            {
                field = cachedFieldsDataSerializable[dataType][name];
            }
            else 
            {
                field = dataSerializable.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);

                // A missing or unmarked field is cached as null, so later calls for the same name
                // skip reflection and still return null.
                if (field == null || field.GetCustomAttributes(typeof(ObstacleMotorCS), true).Length == 0)
                    field = null;

                if (!cachedFieldsDataSerializable.ContainsKey(dataType)) 
                    cachedFieldsDataSerializable.Add(dataType, new Dictionary<string, FieldInfo>());

                cachedFieldsDataSerializable[dataType].Add(name, field);
            }

            // The type test runs after the cache, so one cached entry serves calls with any
            // requested type.
            if (field != null && field.FieldType == type)
                return field;
        }

        return null;
    }

	public static T GetFieldValue<T>(ObstacleMotorCS dataSerializable, string name, T defaultValue) {
		if (dataSerializable != null) {
			FieldInfo field = dataSerializable.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);

			if (field != null 
			    	&& field.FieldType == typeof(T) 
			   		&& field.GetCustomAttributes(typeof(ObstacleMotorCS), true).Length > 0)
				return (T)field.GetValue(dataSerializable);
		}

		return defaultValue;
	}
}
