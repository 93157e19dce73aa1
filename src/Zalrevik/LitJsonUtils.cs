using LitJson;

namespace Zalrevik {
    public static class LitJsonUtils {
        /// <summary>
        /// Both contexts call this first. Every JSON the game reads (the config tables, the save,
        /// the server's replies) holds each value in the type of its field, so LitJson's own
        /// importers do and nothing is added.
        /// </summary>
        public static void RegisterCustomImporter() {
        }

        /// <summary>
        /// A JSON value as a plain object: string, int, long, double or bool; an array or object
        /// becomes its JSON text; JSON null gives null.
        /// </summary>
        internal static object ToPlainValue(JsonData data) {
            if (data == null) return null;
            if (data.IsString) return (string) data;
            if (data.IsInt) return (int) data;
            if (data.IsLong) return (long) data;
            if (data.IsDouble) return (double) data;
            if (data.IsBoolean) return (bool) data;
            return data.ToJson();
        }
    }
}
