/*
 * Maps each of four interaction types to a Russian label string; any other value gives an empty
 * string.
 */
namespace Enum
{
    public class InteractTypeTranslate
    {
        public static string Translate(InteractType type)
        {
            return type switch
            {
                InteractType.Speak => "Говорить",
                InteractType.Inspect => "Осмотреть",
                InteractType.Look => "Посмотреть",
                InteractType.PickUp => "Поднять",
                _ => "",
            };
        }
    }
}
