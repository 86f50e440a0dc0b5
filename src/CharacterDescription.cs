using UnityEngine;

/// <summary>
/// Detail panel for the selected character: name, skills, a line about the character and its
/// picture.
/// </summary>
public class CharacterDescription : BaseClass
{
    protected TextMesh m_CharacterName;
    protected TextMesh m_CharacterDescription;
    protected TextMesh m_CharacterOther;
    protected Renderer m_CharacterPicture;

    void Awake()
    {
        m_CharacterName        = transform.FindChild("Character_Name").GetComponent<TextMesh>();
        m_CharacterDescription = transform.FindChild("Character_Description_Content").GetComponent<TextMesh>();
        m_CharacterOther       = transform.FindChild("Character_Other_Content").GetComponent<TextMesh>();
        m_CharacterPicture     = transform.FindChild("Character_Picture").renderer;
    }

    public void ShowCharacterData(Item item)
    {
        m_CharacterName.text        = item.Name;
        m_CharacterDescription.text = item.Description;
        // Only characters have this second text (what they like).
        m_CharacterOther.text       = item.DescriptionOther;

        m_CharacterPicture.material = item.Picture;
    }
}
