/*
 * Stores one settings object per type T in a YAML file under the user's profile, in a group keyed
 * by T's type name, so several types share the file. LoadSettings fills a fresh T from its group
 * through ConvertTo. SaveSettings rereads the file, replaces only T's group and writes everything
 * back. Member names are camelCase on both sides.
 */
using System.IO;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using YamlDotNet.Core;
using YamlDotNet.Core.Events;
using YamlDotNet.Serialization;
using YamlDotNet.Serialization.NamingConventions;

namespace OutfitTool.API1;

public class SettingsManager<T> where T : new()
{
  private readonly string _settingsFilePath;
  /// <summary>
  /// T's short type name without its namespace, used as this type's key under groups.
  /// </summary>
  private readonly string _groupName;

  private readonly T _instance;

  public SettingsManager()
  {
    _groupName = typeof(T).Name;

    string configFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "OutfitTools");
    if (!Directory.Exists(configFolder))
    {
      Directory.CreateDirectory(configFolder);
    }

    _settingsFilePath = Path.Combine(configFolder, "settings.yaml");
  }

  public T LoadSettings(bool force = false)
  {
    if (_instance != null && !force)
    {
      return _instance;
    }

    // A missing file, a file without groups, or no group for T all yield a fresh T with default
    // values.
    if (!File.Exists(_settingsFilePath))
    {
      return new T();
    }

    var yml = File.ReadAllText(_settingsFilePath);
    var deserializer = new DeserializerBuilder()
        .WithNamingConvention(CamelCaseNamingConvention.Instance)
        .Build();
    var root = deserializer.Deserialize<SettingsContainer>(yml);

    if (root?.Groups == null || !root.Groups.TryGetValue(_groupName, out var rawSettings))
    {
      return new T();
    }

    var returnValue = new T();

    // YamlDotNet returns untyped mappings as Dictionary<object, object>. Any other shape, such as
    // a scalar group, leaves every member at its default.
    if (rawSettings is not Dictionary<object, object> settings) return returnValue;
    var fields = typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public);
    foreach (var fieldInfo in fields)
    {
      // A field MaxCount is read from the key maxCount. Keys with no matching public member are
      // ignored.
      if (settings.TryGetValue(CamelCaseNamingConvention.Instance.Apply(fieldInfo.Name), out var val))
      {
        // A value that fails to convert or assign leaves only this member at its new T() default,
        // and the rest still load.
        try { fieldInfo.SetValue(returnValue, ConvertTo(val, fieldInfo.FieldType)); } catch { /* skip field on conversion error */ }
      }
    }

    var properties = typeof(T).GetProperties(BindingFlags.Instance | BindingFlags.Public);
    foreach (var propertyInfo in properties)
    {
      if (settings.TryGetValue(CamelCaseNamingConvention.Instance.Apply(propertyInfo.Name), out var val))
      {
        try { propertyInfo.SetValue(returnValue, ConvertTo(val, propertyInfo.PropertyType)); } catch { /* skip property on conversion error */ }
      }
    }

    return returnValue;
  }


  public void SaveSettings(T settings)
  {
    var serializer = new SerializerBuilder()
        .WithNamingConvention(CamelCaseNamingConvention.Instance)
        .WithTypeConverter(new StringSerializableConverter())
        .Build();
    var deserializer = new DeserializerBuilder()
        .WithNamingConvention(CamelCaseNamingConvention.Instance)
        .Build();
    var existingSettings = new SettingsContainer();

    if (File.Exists(_settingsFilePath))
    {
      var existingYaml = File.ReadAllText(_settingsFilePath);
      // An empty file deserializes to null, so the fresh container is kept.
      existingSettings = deserializer.Deserialize<SettingsContainer>(existingYaml) ?? existingSettings;
    }

    existingSettings.Groups ??= new Dictionary<string,Object>();

    if (settings != null)
    {
      // Adds the group or overwrites it. When settings is null, the stored group stays as it was
      // and the file is still rewritten.
      if (!existingSettings.Groups.TryAdd(_groupName, settings))
        existingSettings.Groups[_groupName] = settings;
    }

    var yaml = serializer.Serialize(existingSettings);
    File.WriteAllText(_settingsFilePath, yaml);
  }

  private static object ConvertTo(object value, Type type)
  {
      if (value == null) return null;

      // Each element goes through ConvertTo recursively. A non-enumerable value falls through to
      // the scalar conversion below.
      if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
      {
          var elementType = type.IsArray ? type.GetElementType() : type.GenericTypeArguments[0];
          var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
          if (value is IEnumerable items)
          {
              foreach (var item in items)
                  list.Add(ConvertTo(item, elementType));
              if (type.IsArray)
              {
                  var array = Array.CreateInstance(elementType, list.Count);
                  list.CopyTo(array, 0);
                  return array;
              }
              return list;
          }
      }

      if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
      {
        var keyType = type.GenericTypeArguments[0];
        var valueType = type.GenericTypeArguments[1];
        var dict = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(keyType, valueType));

        if (value is IEnumerable<KeyValuePair<object, object>> keyValues)
        {
            foreach (var kvPair in keyValues)
            {
                // Keys and values are converted one level deep with Enum.Parse or
                // Convert.ChangeType in invariant culture, not through ConvertTo.
                var convertedKey = keyType.IsEnum ? Enum.Parse(keyType, kvPair.Key.ToString()) : Convert.ChangeType(kvPair.Key, keyType, CultureInfo.InvariantCulture);
                var convertedValue = valueType.IsEnum ? Enum.Parse(valueType, kvPair.Value.ToString()) : Convert.ChangeType(kvPair.Value, valueType, CultureInfo.InvariantCulture);
                dict.Add(convertedKey, convertedValue);
            }
            return dict;
        }
    }

      var str = value.ToString();

      try 
      { 
          if (typeof(IStringSerializable).IsAssignableFrom(type))
          {
              // A new instance is created only to call FromString, and the object FromString
              // returns is what gets assigned.
              return (Activator.CreateInstance(type) as IStringSerializable)?.FromString(str);
          }

          if (type.IsEnum) return Enum.Parse(type, str);

          // Booleans accept "1" or "true" in any case, and anything else, such as "yes", becomes
          // false. Numbers parse in invariant culture, so "1.5" reads the same on every locale.
          // Other type codes return the raw value, which SetValue may then reject.
          return str == null ? null : Type.GetTypeCode(type) switch
          {
              TypeCode.Boolean => str == "1" || str.Equals("true", StringComparison.OrdinalIgnoreCase),
              TypeCode.String => str,
              TypeCode.Int32 => int.Parse(str, CultureInfo.InvariantCulture),
              TypeCode.Single => float.Parse(str, CultureInfo.InvariantCulture),
              TypeCode.Double => double.Parse(str, CultureInfo.InvariantCulture),
              TypeCode.Decimal => decimal.Parse(str, CultureInfo.InvariantCulture),
              TypeCode.DateTime => DateTime.Parse(str, CultureInfo.InvariantCulture),
              _ => value
          };
      }
      catch (Exception ex)
      {
          // LoadSettings catches this and skips the member; the parse error stays as the inner
          // exception.
          throw new InvalidCastException($"Unable to convert value '{value}' to type '{type.Name}'.", ex);
      }
  }

  // Writes an IStringSerializable value as the scalar its ToString() gives; ConvertTo reads it back with FromString().
  private class StringSerializableConverter : IYamlTypeConverter
  {
      public bool Accepts(Type type) => typeof(IStringSerializable).IsAssignableFrom(type);
      /// <summary>
      /// The deserializers here are built without this converter, so no read reaches this method.
      /// </summary>
      public object ReadYaml(IParser parser, Type type, ObjectDeserializer rootDeserializer) => throw new NotSupportedException();
      public void WriteYaml(IEmitter emitter, object value, Type type, ObjectSerializer serializer)
      {
          if (value == null) serializer(null);
          else emitter.Emit(new Scalar(value.ToString()));
      }
  }

  /// <summary>
  /// Root of the file: one mapping under the key groups, from type name to that type's settings.
  /// </summary>
  private class SettingsContainer
  {
      public Dictionary<string, object> Groups { get; set; }
  }
}
