/*
 * Field attribute naming a configuration key; Env.GetProperties skips fields whose attribute has
 * no Key.
 */
using System;

namespace Zalrevik {
    #nullable enable
    public class Value: Attribute {
        public string? Key { get; }
        public Value(){
        }
        public Value(string key) {
            Key = key;
        }
    }
}
