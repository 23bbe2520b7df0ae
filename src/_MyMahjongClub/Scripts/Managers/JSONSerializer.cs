/*
 * Turns JSON text into an object of type T using Json.NET.
 */
using Newtonsoft.Json;

public class JSONSerializer {

	public T Deserialize<T>(string json) {
		return JsonConvert.DeserializeObject<T>(json);
	}
}
