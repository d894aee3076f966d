/*
 * Groups cards of one edition for grouped lists, naming the group from localized resources and the
 * edition number.
 */
using System.Collections.ObjectModel;

using Vallavex.Mobile.Infrastructure.Resx;

namespace Vallavex.Mobile.Models
{
    public class EditionGroup : ObservableCollection<Card>
    {
        public EditionGroup(int number)
        {
            Number = number;
        }
        public int Number { get; private set; }
        public string ShortName => AppResources.EditionShort + " " + Number;
        public string Subtitle => AppResources.Edition + " " + Number;
        public string Title
        {
            get
            {
                // Editions 0 to 2 have their own titles; any other falls back to Subtitle, so
                // edition 3 shows the Edition resource followed by " 3".
                switch (Number)
                {
                    case 0: return AppResources.Edition0;
                    case 1: return AppResources.Edition1;
                    case 2: return AppResources.Edition2;
                    default: return Subtitle;
                }
            }
        }
    }
}
