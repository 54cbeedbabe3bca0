/*
 * Two immutable message types each carry a section's name, stored unchecked: one for closing, one
 * for expanding.
 */
namespace GARDENOR.Messages
{
    public class GTSectionClosed{
        public string Name { get;}

        public GTSectionClosed(string name) {
            Name = name;
        }
    }

    public class GTSectionExpanded{
        public string Name { get; }

        public GTSectionExpanded(string name) {
            Name = name;
        }
    }


}
