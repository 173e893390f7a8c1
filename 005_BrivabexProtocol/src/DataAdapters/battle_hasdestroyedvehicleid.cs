/*
 * Character views for data adapters: ICharacter exposes a template id, the template and the
 * current skin, and ICharacterHasSkins adds an enumerable of skins.
 */
namespace Brivabex.Protocol.DataAdapters {
public interface ICharacter
{
    string TemplateId
    {
        get;
    }

    Characters.CharacterTemplate Template
    {
        get;
    }

    Characters.CharacterProps.Skin CurrentSkin
    {
        get;
    }
}
}
namespace Brivabex.Protocol.DataAdapters {
public interface ICharacterHasSkins : ICharacter
{
    global::System.Collections.Generic.IEnumerable<Characters.CharacterProps.Skin> Skins
    {
        get;
    }
}
}
