/*
 * Sets Smart String variables on a LocalizedString. Each key/value pair becomes a Variable<T>
 * stored under its key in the string itself. The same instance is then returned, and the
 * single-pair method only wraps its pair and forwards.
 */
using UnityEngine.Localization;
using UnityEngine.Localization.SmartFormat.PersistentVariables;

namespace Localization;

public static class LocalizationHelper
{
    public static LocalizedString GetLocalizedStringWithSetVariable<T>(LocalizedString localizedString, string key, T value) => GetLocalizedStringWithSetVariables(localizedString, new LocalizationVariableKeyValuePair<T>() { key = key, value = value });

    public static LocalizedString GetLocalizedStringWithSetVariables<T>(LocalizedString localizedString, params LocalizationVariableKeyValuePair<T>[] pairs)
    {
        foreach (var pair in pairs)
        {
            // Assigning through the indexer replaces any variable already under that key. An empty
            // pairs array returns the string unchanged.
            localizedString[pair.key] = new Variable<T>() { Value = pair.value };
        }
        return localizedString;
    }
}

public class LocalizationVariableKeyValuePair<T>
{
    public string key;
    public T value;
}
