using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Fills QuizBoardManager.Questions from Resources/Questions in Awake, before any Start of the quiz
/// scene, through Item's own XML mapping.
/// </summary>
public class QuestionLoader : MonoBehaviour
{
    void Awake()
    {
        TextAsset questions = Resources.Load<TextAsset>("Questions");
        XmlSerializer serializer = new XmlSerializer(typeof(Item[]), new XmlRootAttribute("Questions"));
        using (StringReader reader = new StringReader(questions.text))
        {
            QuizBoardManager.Questions = (Item[])serializer.Deserialize(reader);
        }
    }
}
