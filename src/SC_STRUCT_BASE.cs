/*
 * Lets derived data classes turn their public fields, DEFAULT_VALUE_FLAG included, into JSON.
 */
using Newtonsoft.Json;

public class SC_STRUCT_BASE
{ 
    public bool DEFAULT_VALUE_FLAG = true;

    public string ToJsonString() 
    {
        return JsonConvert.SerializeObject(this);
    }
}
