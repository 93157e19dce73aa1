// Replacement for StrangeIoC's injection attributes (Inject, PostConstruct, Deconstruct): own code written from the game's calls.
// They live in the global namespace, as in StrangeIoC, because some callers import no strange.* namespace.
using System;

/// <summary>Marks a property to be filled by the injector, from the binding of its type (and of the name, when one is given).</summary>
[AttributeUsage(AttributeTargets.Property)]
public class Inject : Attribute
{
    public Inject() { }
    public Inject(object name) { this.name = name; }
    public object name { get; }
}

/// <summary>Marks a method the injector calls once the properties are filled.</summary>
[AttributeUsage(AttributeTargets.Method)]
public class PostConstruct : Attribute { }

/// <summary>Marks a method the injector calls when the object is let go (a released command, the singletons of a removed context).</summary>
[AttributeUsage(AttributeTargets.Method)]
public class Deconstruct : Attribute { }
