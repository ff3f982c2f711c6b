/*
 * Plain settings record pairing a name and content with visibility and a sort order.
 */
namespace COM.Model
{
    public class HangConfig
    {
        public string Name { get; set; }

        public string Content { get; set; }

        public bool Visible { get; set; }

        public int Order { get; set; }

    }
}
