// Stand-in for the engine's UI text: it keeps the text it was given.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}
