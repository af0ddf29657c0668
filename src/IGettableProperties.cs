/*
 * Exposes values as a string-keyed dictionary of objects; callers must cast each value.
 */
using System.Collections.Generic;

public interface IGettableProperties
{
    Dictionary<string, object> GetProperties();
}
