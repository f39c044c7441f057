using System;
using System.Runtime.Serialization;

// Restricts the types that may be read from a save file: the stats, the decks and the campaign
internal sealed class SaveFileBinder : SerializationBinder
{
    public override Type BindToType(string assemblyName, string typeName)
    {
        Type type = Type.GetType(typeName + ", " + assemblyName);
        if (type == null || !IsAllowed(type))
            throw new SerializationException("Unexpected type in save file: " + typeName);
        return type;
    }

    private static bool IsAllowed(Type type)
    {
        // An array is allowed exactly when its element type is, at any rank or nesting.
        if (type.IsArray)
            return IsAllowed(type.GetElementType());
        if (typeof(Delegate).IsAssignableFrom(type))
            return false;
        if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
            || type == typeof(DateTime) || type == typeof(TimeSpan))
            return true;
        // Only types from the game's own assembly or from System.Collections.Generic pass, and
        // their generic arguments must pass too, so a List<T> is allowed only when T is.
        if (type.Assembly != typeof(PlayerCampaign).Assembly && type.Namespace != "System.Collections.Generic")
            return false;
        if (type.IsGenericType)
        {
            foreach (Type arg in type.GetGenericArguments())
            {
                if (!IsAllowed(arg))
                    return false;
            }
        }
        return true;
    }
}
