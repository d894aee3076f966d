/*
 * Observable card model filled from server JSON. The server's code, edition, number and name live
 * in a nested CardFields object and are exposed through pass-through properties. Card-specific
 * values such as level and experience raise change notifications. Image properties build a
 * platform-specific file path from these values on every read.
 */
using System.Collections.ObjectModel;

using GalaSoft.MvvmLight;

using Vallavex.Mobile.Infrastructure.Enums;

using Newtonsoft.Json;

using Xamarin.Forms;

namespace Vallavex.Mobile.Models
{
    public class Card : ObservableObject
    {
        private int experience;
        private byte faction;
        private bool isSealed;
        private byte level;
        private string personalName;

        /// <summary>
        /// A new Card has non-null collections and Fields before any JSON is applied to it.
        /// </summary>
        public Card()
        {
            Relics = new ObservableCollection<Card>();
            Traits = new ObservableCollection<Card>();
            Fields = new CardFields();
        }

        /// <summary>
        /// Holds the values Json.NET reads from the nested "fields" JSON object.
        /// </summary>
        public class CardFields
        {
            [JsonProperty("code")]
            public string Code { get; set; }

            [JsonProperty("numEdition")]
            public int Edition { get; set; }

            [JsonProperty("numCard")]
            public int Id { get; set; }

            [JsonProperty("name")]
            public string Name { get; set; }
        }

        /// <summary>
        /// Pass-through properties like this one store nothing in Card itself and raise no change
        /// notification.
        /// </summary>
        public string Code
        {
            get
            {
                return Fields.Code;
            }

            set
            {
                Fields.Code = value;
            }
        }

        [JsonProperty("numEdition")]
        public int Edition
        {
            get
            {
                return Fields.Edition;
            }

            set
            {
                Fields.Edition = value;
            }
        }

        /// <summary>
        /// Recomputed on each read, so Edition 2 gives card_edition_2.png.
        /// </summary>
        public ImageSource EditionImage => GetImage("card_edition", Edition);
        public int Experience
        {
            get
            {
                return experience;
            }

            // Without a JsonProperty attribute Json.NET does not use this internal setter, so the
            // value comes from code in this assembly, not from deserialization.
            internal set
            {
                experience = value;
                RaisePropertyChanged("Experience");
            }
        }
        public byte Faction
        {
            get
            {
                return faction;
            }

            internal set
            {
                faction = value;
                RaisePropertyChanged("Faction");
            }
        }
        public ImageSource FactionImage => GetImage("card_faction", Faction);

        /// <summary>
        /// Must not be null, because Code, Edition, Id and Name dereference it directly.
        /// </summary>
        [JsonProperty("fields")]
        public CardFields Fields { get; set; }

        [JsonProperty("numCard")]
        public int Id
        {
            get
            {
                return Fields.Id;
            }

            set
            {
                Fields.Id = value;
            }
        }

        /// <summary>
        /// For Edition 2 and Id 15 this is card_2_15.png.
        /// </summary>
        public ImageSource Image => GetImage("card", Edition, Id);

        public bool IsSealed
        {
            get
            {
                return isSealed;
            }

            internal set
            {
                isSealed = value;
                RaisePropertyChanged("IsSealed");
            }
        }

        public byte Level
        {
            get
            {
                return level;
            }

            internal set
            {
                level = value;
                RaisePropertyChanged("Level");
            }
        }

        /// <summary>
        /// Reads the field directly; the Level setter raises only "Level", so this property has no
        /// change notification of its own.
        /// </summary>
        public ImageSource LevelImage => GetImage("card_level", level);
        public string Name
        {
            get
            {
                return Fields.Name;
            }

            set
            {
                Fields.Name = value;
            }
        }
        public string PersonalName
        {
            get
            {
                return personalName;
            }

            internal set
            {
                personalName = value;
                RaisePropertyChanged("PersonalName");
            }
        }
        public ObservableCollection<Card> Relics { get; private set; }
        public ObservableCollection<Card> Traits { get; private set; }

        /// <summary>
        /// Appends each argument after an underscore and then .png, so ("card", 2, 15) yields
        /// card_2_15.png. iOS and UWP look under Images/, Android uses the bare name, and any other
        /// platform gets null.
        /// </summary>
        private ImageSource GetImage(string name, params int[] args)
        {
            var img = default(ImageSource);
            var imgName = name;
            foreach (var i in args)
            {
                imgName += "_" + i;
            }
            imgName += ".png";
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    img = ImageSource.FromFile("Images/" + imgName);
                    break;
                case Device.Android:
                    img = ImageSource.FromFile(imgName);
                    break;
                case Device.UWP:
                    img = ImageSource.FromFile("Images/" + imgName);
                    break;
            }
            return img;
        }
    }
}
