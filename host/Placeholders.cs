/*
 * Gives the game's behaviours in the current scene and in the given prefabs the setup that scene
 * files would carry: each public "On…" handler is tied to a control, and each unset serialized
 * reference gets a blank placeholder. Fill collects the game's behaviours and all Selectables,
 * then runs Wire over every behaviour and after that FillFields. Wire finds or creates a control
 * and adds a persistent listener to it. FillFields walks fields up to MAX_DEPTH and asks Blank for
 * each null one. Blank reuses a component found by Near before making a child object, and it wires
 * and fills any new game behaviour in turn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the editor's scene files give and the builders leave out: each handler tied to a control,
/// and a blank placeholder for every serialized reference still unset, as missing art does.
/// </summary>
public static class Placeholders
{
    /// <summary>
    /// Limits how far FillFields goes into nested values and how deep Blank creates components that
    /// need more components; at this depth Blank only reuses a nearby component.
    /// </summary>
    private const int MAX_DEPTH = 4;

    /// <summary>
    /// Handlers whose controls the code itself wires with AddListener.
    /// </summary>
    private static readonly HashSet<string> _wiredInCode = new HashSet<string>
    {
        "ArticleSelector.OnPlusButtonClicked", "ArticleSelector.OnMinusButtonClicked",
        "ArticleSlot.OnPlusButtonClicked", "ArticleSlot.OnMinusButtonClicked",
        "IngredientSelector.OnPlusButtonClicked", "IngredientSelector.OnMinusButtonClicked",
        "ShopRecipeManagementWindow.OnPlusButtonClicked", "ShopRecipeManagementWindow.OnMinusButtonClicked",
        "CustomizationOptionButton.OnToggleClicked",
    };

    /// <summary>
    /// Handlers whose control field is named otherwise.
    /// </summary>
    private static readonly Dictionary<string, string> _controlFields = new Dictionary<string, string>
    {
        ["HUDManager.OnSpeedButtonPauseClicked"] = "_toggleSpeedPaused",
        ["ServiceManagementWindow.OnHireButtonClicked"] = "_buyButton",
        ["BuildingSelectionManager.OnChooseCardClicked"] = "_okButton",
        ["MenuPanelSettings.OnResolutionDropdownValueSelected"] = "_resolutionDropdown",
        ["ShopNameDisplay.OnEndEdit"] = "_inputField",
    };

    /// <summary>
    /// Engine messages that start with "On" but are not control handlers, so Wire must skip them.
    /// </summary>
    private static readonly HashSet<string> _messages = new HashSet<string>
    {
        "OnEnable", "OnDisable", "OnDestroy", "OnApplicationFocus", "OnApplicationQuit", "OnValidate",
    };

    /// <summary>
    /// The game's own assembly, used to tell game types and methods from engine and library ones.
    /// </summary>
    private static readonly Assembly _game = typeof(MainMenuManager).Assembly;

    /// <summary>
    /// Set by Fill, then grown by Wire as it creates controls, so a handler is not tied a second
    /// time.
    /// </summary>
    private static List<Selectable> _controls;

    /// <summary>
    /// Runs at the end of a scene builder over the scene's objects and the prefabs given.
    /// </summary>
    public static void Fill(params GameObject[] prefabs)
    {
        List<GameObject> roots = Engine.RootGameObjects.Concat(prefabs).ToList();
        // Only behaviours whose type is in the game's assembly are wired or filled.
        List<MonoBehaviour> behaviours = roots.SelectMany(r => Commands.Walk<MonoBehaviour>(r.transform))
            .Where(b => b.GetType().Assembly == _game).ToList();
        _controls = roots.SelectMany(r => Commands.Walk<Selectable>(r.transform)).ToList();

        // Wiring runs first, so a control that Wire creates for an unset control field is already
        // stored there when FillFields looks at that field.
        foreach (MonoBehaviour behaviour in behaviours)
            Wire(behaviour);
        foreach (MonoBehaviour behaviour in behaviours)
            FillFields(behaviour, behaviour, 0);
    }

    /// <summary>
    /// Ties a new child control of the handler's kind to target.method, the way the scene does.
    /// </summary>
    public static Selectable Tie(Component target, string method, Transform parent = null, string name = null)
    {
        // The method must name one public method of target's type, because its parameter picks the
        // control kind.
        MethodInfo handler = target.GetType().GetMethod(method);
        // The control goes under parent, or under target's own object when none is given, and is
        // named after the method unless a name is given.
        Selectable control = (Selectable)NewChild(parent ?? target.transform, name ?? method)
            .AddComponent(ControlType(handler));
        AddListener(control, target, method);
        return control;
    }

    private static void Wire(MonoBehaviour behaviour)
    {
        Type type = behaviour.GetType();
        foreach (MethodInfo handler in type.GetMethods(BindingFlags.Public | BindingFlags.Instance))
        {
            ParameterInfo[] parameters = handler.GetParameters();
            // Keyed by the runtime type's name, e.g. "HUDManager.OnSpeedButtonPauseClicked", to
            // match the two tables above.
            string key = type.Name + "." + handler.Name;
            // Skips inherited engine methods, message and animator callbacks, methods with a
            // return value, more than one parameter or a parameter other than bool, int or string,
            // handlers the code wires itself, and handlers some known control already calls.
            if (handler.DeclaringType.Assembly != _game || !handler.Name.StartsWith("On")
                || handler.Name.StartsWith("OnAnimator") || _messages.Contains(handler.Name)
                || handler.ReturnType != typeof(void) || parameters.Length > 1
                || parameters.Length == 1 && !new[] { typeof(bool), typeof(int), typeof(string) }.Contains(parameters[0].ParameterType)
                || _wiredInCode.Contains(key)
                || _controls.Any(c => IsTied(c, behaviour, handler.Name)))
                continue;

            // Takes the first serialized Selectable field that the table names for this handler,
            // or else the first whose normalized name matches, e.g. OnBuyClicked and _buyButton
            // both give "buy".
            FieldInfo field = UnityEngine.Serialization.SerializedFields(type).FirstOrDefault(f =>
                typeof(Selectable).IsAssignableFrom(f.FieldType)
                && (_controlFields.TryGetValue(key, out string name) ? f.Name == name : Normalize(f.Name) == Normalize(handler.Name)));
            Selectable control = field?.GetValue(behaviour) as Selectable;
            // A matching field that is still unset gets a control of the field's type on the
            // behaviour's own object, or else a new child named after the field, and the field is
            // set to it.
            if (field != null && control == null)
            {
                control = behaviour.GetComponent(field.FieldType) as Selectable
                    ?? (Selectable)NewChild(behaviour.transform, field.Name).AddComponent(field.FieldType);
                field.SetValue(behaviour, control);
            }
            // With no matching field, a new child named after the handler carries a control of the
            // kind its parameter asks for.
            if (control == null)
                control = (Selectable)NewChild(behaviour.transform, handler.Name).AddComponent(ControlType(handler));
            AddListener(control, behaviour, handler.Name);
            _controls.Add(control);
        }
    }

    private static string Normalize(string name)
    {
        if (name.StartsWith("On")) name = name.Substring(2);
        // "clicked" is listed before "click", so "Clicked" is removed whole: "OnBuyClicked"
        // becomes "BuyClicked", then "Buy", then "buy".
        return Regex.Replace(name.Replace("_", ""), "button|toggle|clicked|click", "", RegexOptions.IgnoreCase).ToLowerInvariant();
    }

    private static Type ControlType(MethodInfo handler)
    {
        // The no-parameter case and the three parameter types Wire accepts each map to one control
        // kind.
        Type parameter = handler.GetParameters().FirstOrDefault()?.ParameterType;
        return parameter == typeof(bool) ? typeof(Toggle)
            : parameter == typeof(int) ? typeof(TMP_Dropdown)
            : parameter == typeof(string) ? typeof(TMP_InputField)
            : typeof(Button);
    }

    private static void AddListener(Selectable control, Component target, string method)
    {
        // Each control kind calls its handler from the event matching the handler's parameter; any
        // other Selectable kind gets no listener.
        switch (control)
        {
            case Button button: button.onClick.AddPersistentListener(target, method); break;
            case Toggle toggle: toggle.onValueChanged.AddPersistentListener(target, method); break;
            case TMP_Dropdown dropdown: dropdown.onValueChanged.AddPersistentListener(target, method); break;
            case TMP_InputField input: input.onEndEdit.AddPersistentListener(target, method); break;
        }
    }

    public static bool IsTied(Selectable control, Component target, string method)
    {
        // Checks the same event that AddListener uses for each kind, so a control of another kind
        // never counts as tied.
        return control switch
        {
            Button b => b.onClick.HasListener(target, method),
            Toggle t => t.onValueChanged.HasListener(target, method),
            TMP_Dropdown d => d.onValueChanged.HasListener(target, method),
            TMP_InputField i => i.onEndEdit.HasListener(target, method),
            _ => false,
        };
    }

    /// <summary>
    /// Gives every null serialized field of obj (a component, or a serializable value it holds) a
    /// blank placeholder.
    /// </summary>
    private static void FillFields(object obj, Component owner, int depth)
    {
        List<FieldInfo> fields = UnityEngine.Serialization.SerializedFields(obj.GetType()).ToList();
        // The Unity objects that obj's fields already hold, so that Near does not give one
        // component to two fields of the same object.
        HashSet<object> used = new HashSet<object>(fields.Select(f => f.GetValue(obj)).OfType<UnityEngine.Object>());
        foreach (FieldInfo field in fields)
        {
            object value = field.GetValue(obj);
            if (value != null)
            {
                // Set nested values are filled with the same owner; a struct comes back from
                // GetValue as a boxed copy, so the filled copy must be written back.
                if (depth < MAX_DEPTH && IsSerializableValue(field.FieldType))
                {
                    FillFields(value, owner, depth + 1);
                    if (field.FieldType.IsValueType) field.SetValue(obj, value);
                }
                continue;
            }
            value = Blank(field.FieldType, field.Name, owner, used, depth);
            // A null blank leaves the field unset.
            if (value == null) continue;
            field.SetValue(obj, value);
            used.Add(value);
        }
    }

    private static bool IsSerializableValue(Type type)
    {
        // Only plain classes and structs of the game's assembly qualify; primitives, enums,
        // strings, arrays, lists and Unity objects do not.
        return !type.IsPrimitive && !type.IsEnum && type != typeof(string) && !type.IsArray
            && !typeof(UnityEngine.Object).IsAssignableFrom(type) && !typeof(IList).IsAssignableFrom(type)
            && type.Assembly == _game && UnityEngine.Serialization.IsSerializable(type);
    }

    private static object Blank(Type type, string name, Component owner, HashSet<object> used, int depth)
    {
        // Collections get an empty instance, and GameObject and Transform fields get a new child
        // named after the field.
        if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
        if (typeof(IList).IsAssignableFrom(type)) return Activator.CreateInstance(type);
        if (type == typeof(GameObject)) return NewChild(owner.transform, name);
        if (type == typeof(Transform)) return NewChild(owner.transform, name).transform;
        if (typeof(Component).IsAssignableFrom(type))
        {
            Component near = Near(owner, type, used);
            // A free nearby component is reused first; at the depth limit nothing new is made, so
            // the field may stay null.
            if (near != null || depth >= MAX_DEPTH) return near;
            Component component = NewChild(owner.transform, name).AddComponent(Concrete(type));
            // A new game behaviour is wired and filled one level deeper, which stops chains of
            // components that each need another.
            if (component is MonoBehaviour behaviour && type.Assembly == _game)
            {
                Wire(behaviour);
                FillFields(behaviour, behaviour, depth + 1);
            }
            return component;
        }
        // A blank data asset would pass for real data: the builders set the data the game needs.
        if (typeof(ScriptableObject).IsAssignableFrom(type)) return null;
        // Other Unity object types are created directly and named after the field.
        if (typeof(UnityEngine.Object).IsAssignableFrom(type))
        {
            UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(type);
            asset.name = name;
            return asset;
        }
        // A null string ends up here and stays null, because string is not a serializable value.
        if (depth < MAX_DEPTH && type.IsClass && IsSerializableValue(type) && type.GetConstructor(Type.EmptyTypes) != null)
        {
            object value = Activator.CreateInstance(type);
            FillFields(value, owner, depth + 1);
            return value;
        }
        return null;
    }

    /// <summary>
    /// A component of that type on the owner's object, its parents or its children, that the
    /// owner does not use yet; texts, images and controls only from the owner's own object.
    /// </summary>
    private static Component Near(Component owner, Type type, HashSet<object> used)
    {
        // Texts, images and controls come only from the owner's object. Other types are searched
        // on the owner's object, then in each parent from the nearest up, then in all descendants.
        // In each case the first free match wins, leaving out the owner itself.
        bool ownOnly = typeof(Graphic).IsAssignableFrom(type) || typeof(Selectable).IsAssignableFrom(type);
        IEnumerable<Component> candidates = owner.gameObject.GetComponents<Component>();
        if (!ownOnly)
        {
            for (Transform parent = owner.transform.parent; parent != null; parent = parent.parent)
                candidates = candidates.Concat(parent.gameObject.GetComponents<Component>());
            for (int i = 0; i < owner.transform.childCount; i++)
                candidates = candidates.Concat(Commands.Walk<Component>(owner.transform.GetChild(i)));
        }
        return candidates.FirstOrDefault(c => type.IsInstanceOfType(c) && c != owner && !used.Contains(c));
    }

    private static Type Concrete(Type type)
    {
        if (!type.IsAbstract) return type;
        if (type == typeof(TMP_Text)) return typeof(TextMeshProUGUI);
        // Any other abstract type takes the first non-abstract subtype in its own assembly; if
        // there is none, First throws.
        return type.Assembly.GetTypes().First(t => type.IsAssignableFrom(t) && !t.IsAbstract);
    }

    private static GameObject NewChild(Transform parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent);
        return child;
    }
}
