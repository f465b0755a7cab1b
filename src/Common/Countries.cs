/*
 * Keeps one shared, lazily built table of countries with their dialling prefixes and phone-number
 * regular expressions, and looks countries up by name, by prefix or from a raw phone number. The
 * first read of All fills a static list from a built-in table. It then merges a Countries.xml file
 * from the application base directory into that list, updating entries with matching names and
 * appending new ones. Both indexers scan the list in order and return the first match.
 * CountryOfPhoneNumber and the named shortcuts such as Australia all go through All, so they see
 * the merged data and return the same objects held in the shared list.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using System.IO;
using System.Xml;
using LorleDor.Messaging;

namespace LorleDor.Common
{
    /// <summary>
    /// Serializable list of countries
    /// </summary>
    [Serializable]
    public class Countries : List<CountryDetails>
    {
        /// <summary>
        /// The list that All returns. It stays null until the first read of All builds it, and this
        /// class never resets it after that.
        /// </summary>
        private static Countries _all;
        /// <summary>
        /// Guards the build of _all. The building thread takes it again when
        /// UpdateCountriesFromFile reads All, which works because Monitor locks are reentrant for
        /// the thread that holds them.
        /// </summary>
        private static readonly object _allLock = new object();

        /// <summary>
        /// Provides access to a <b>single</b> country's details using the string country name as key.
        /// </summary>
        /// <param name="Country">Country name - see <see cref="CountryDetails.Country"/></param>
        /// <returns>Country details, null if no matching country found</returns>
        public CountryDetails this[string Country]
        {
            get
            {
                // Scans in list order with exact, case-sensitive string equality and returns the
                // first entry whose Country equals the key. If two entries share a name, only the
                // earlier one is ever returned here. A null key matches only an entry whose
                // Country is null.
                return this.Find(delegate(CountryDetails test) { return test.Country == Country; });
            }
        }

        /// <summary>
        /// Provides access to a <b>single</b> country's details using the country's phone number prefix as key.
        /// For countries which have multiple prefixes, this indexer will only match detail based on the first prefix defined. 
        /// To access other countries, use <see cref="CountryOfPhoneNumber"/> function. 
        /// </summary>
        /// <param name="Prefix">Country's phone number prefix - see <see cref="CountryDetails.Prefix"/></param>
        /// <returns>Country details, null if no matching country found for the prefix</returns>
        public new CountryDetails this[int Prefix]
        {
            get
            {
                // Because this indexer is declared new, it hides List's positional indexer. On a
                // variable typed Countries, All[0] looks for prefix 0 and returns null instead of
                // the first element, so positional access needs a cast to List<CountryDetails>.
                // The scan returns the first entry in list order with that prefix.
                return this.Find(delegate(CountryDetails test) { return test.Prefix == Prefix; });
            }
        }
        /// <summary>
        /// This function tries to match a country detail from a phone number - if no matching country is found, this function will return
        /// null. 
        /// At this stage, this function works only for numbers up to 3-digit prefixes and does not detect all prefixes if more than one exist for that country.
        /// For example, <c>CountryOfPhoneNumber("+61400000000")</c> would return <see cref="CountryDetails"/> with <see cref="CountryDetails.Country"/>="Australia".
        /// </summary>
        /// <param name="PhoneNum">Phone number to match</param>
        /// <returns>The first matching <see cref="CountryDetails"/> from any country code prefix</returns>
        public static CountryDetails CountryOfPhoneNumber(string PhoneNum)
        {
            // Null or empty input returns null before any regex or parsing work.
            if (string.IsNullOrEmpty(PhoneNum))
                return null;

            // Keeps only the characters matched by \d, so "+44 (20) 7946-0000" becomes
            // "442079460000". Input with no digits at all becomes empty and is then rejected by
            // the length check below.
            PhoneNum = Regex.Replace(PhoneNum, @"[^\d]", "");
            // A leading 0 returns null, so a nationally formatted number or one written as
            // "0044..." is not resolved. The check also matters for parsing: int.Parse would drop
            // the zero, and "061..." would otherwise be read as prefix 61.
            if (PhoneNum.StartsWith("0"))
                return null;

            // Three is both the longest prefix tried and the minimum digit count. A two-digit
            // string such as "61" returns null even though 61 is in the table.
            int lenPhone = 3;
            
            // phone number too short
            if (PhoneNum.Length < lenPhone) return null;

            // Holds the lookup for the current prefix length; only a non-null value ends the loop
            // early.
            CountryDetails result=null;

            // Try each prefix, starting from 3 digits and descending
            for (int i = lenPhone; i > 0; i--)
            {
                // Takes the first i digits. With at least three digits and no leading zero, the
                // parse always succeeds and keeps all i digits. For "442079460000" the tries are
                // 442, then 44, then 4: 442 has no entry, so 44 returns "United Kingdom". Trying
                // longer prefixes first means a number starting 355 resolves to the three-digit
                // entry before 35 or 3 are considered.
                int prefix = int.Parse(PhoneNum.Substring(0, i));
                // Reads the static All, so the first phone lookup in a process also builds the
                // table and reads the XML file. All[prefix] uses the int indexer, which is a
                // linear scan of the whole list.
                result = All[prefix];
                // For "+1 555 0100" the digits are "15550100". The tries 155 and 15 miss, and 1
                // returns "United States/Canada".
                if (result!=null)
                    return result;
            }

            // no match
            return null;
        }

        /// <summary>
        /// Quick access to Australia's <see cref="CountryDetails"/> - alias of <c>All["Australia"]</c>
        /// </summary>
        public static CountryDetails Australia { get { return All["Australia"]; } }
        /// <summary>
        /// Quick access to England's <see cref="CountryDetails"/> - alias of <c>All["United Kingdom"]</c>
        /// </summary>
        public static CountryDetails UK { get { return All["United Kingdom"]; } }
        /// <summary>
        /// Quick access to United States/Canada's <see cref="CountryDetails"/> - alias of <c>All["United States/Canada"]</c>
        /// </summary>
        public static CountryDetails US { get { return All["United States/Canada"]; } }
        /// <summary>
        /// Quick access to New Zealand's <see cref="CountryDetails"/> - alias of <c>All["New Zealand"]</c>
        /// </summary>
        public static CountryDetails NZ { get { return All["New Zealand"]; } }


        /// <summary>
        /// Quick access to a full list of all countries and their phone numbering conventions
        /// </summary>
        public static Countries All
        {
            // The whole check-and-build sits inside the lock, so every read of All takes the lock.
            // A second thread arriving during the build waits until both the built-in table and
            // the file merge are done, so it never sees a half-filled list. The return below runs
            // after the lock is released.
            get
            {
                // One thread builds the list and applies the file while the others wait.
                lock (_allLock)
                if (_all == null)
                {
                    // initialise default country list
                    _all = new Countries();
                    // Built-in defaults. Most entries use [\d-[0]](\d){7,9}$. In that pattern,
                    // .NET character-class subtraction makes the first token a digit from 1 to 9,
                    // followed by 7 to 9 more digits, anchored only at the end. Germany allows 7
                    // to 10 digits. Australia, New Zealand and the United Kingdom carry their own
                    // patterns plus a fifth constructor argument. Order matters because both
                    // indexers return the first match.
                    _all.AddRange(new CountryDetails[]
                      {
                        new CountryDetails("Afghanistan",93,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Albania",355,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Algeria",213,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("American Samoa",684,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Andorra",376,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Angola",244,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Argentina",54,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Armenia",374,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Aruba",297,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Ascension",247,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Australia",61,"4(\\d){8}$","[2378](\\d){8}$", "((18(\\d){8}$)|(19(\\d){8}$)|(13(\\d){8}$)|(13(\\d){4}$))"),
                new CountryDetails("Australian Ext. Terr.",672,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Austria",43,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Azerbaijan",994,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Bahrain",973,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Bangladesh",880,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Belarus",375,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Belgium",32,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Belize",501,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Benin",229,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Bhutan",975,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Bolivia",591,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Bosnia - Herzegovina",387,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Botswana",267,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Brazil",55,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Brunei Darussalam",673,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Bulgaria",359,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Burkina Faso",226,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Burundi",257,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Cambodia",855,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Cameroon",237,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Cape Verde",238,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Central African Rep.",236,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Chad",235,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Chile",56,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("China (People's Republic)",86,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Colombia",57,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Congo",242,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Cook Islands",682,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Costa Rica",506,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Croatia",385,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Cuba",53,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Cyprus",357,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Czech Republic",420,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Denmark",45,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Diego Garcia",246,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Djibouti",253,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("East Timor",670,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Ecuador",593,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Egypt",20,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("El Salvador",503,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Equatorial Guinea",240,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Eritrea",291,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Estonia",372,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Ethiopia",251,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("F.S. Micronesia",691,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Færoe Islands",298,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Falkland Islands",500,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Fiji",679,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Finland",358,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("France",33,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("French Polynesia",689,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Gabon",241,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Gambia",220,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Germany",49,"[\\d-[0]](\\d){7,10}$","[\\d-[0]](\\d){7,10}$"),
                new CountryDetails("Ghana",233,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Gibraltar",350,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Greece",30,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Greenland",299,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Guadeloupe",590,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Guatemala",502,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Guiana (French)",594,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Guinea",224,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Guinea-Bissau",245,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Guyana",592,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Haiti",509,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Honduras",504,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Hong Kong",852,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Hungary",36,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Iceland",354,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("India",91,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Indonesia",62,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Inmarsat (Atl-East)",871,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Inmarsat (Atl-West)",874,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Inmarsat (Indian O.)",873,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Inmarsat (Pacific)",872,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Inmarsat SNAC",870,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Iran",98,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Iraq",964,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Ireland",353,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Israel",972,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Italy/Vatican City",39,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Ivory Coast",225,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Japan",81,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Jordan",962,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Kenya",254,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Kiribati",686,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Korea (North, DPR)",850,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Korea (South)",82,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Kuwait",965,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Kyrgyz Republic",996,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Laos",856,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Latvia",371,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Lebanon",961,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Lesotho",266,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Liberia",231,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Libya",218,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Liechtenstein",423,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Lithuania",370,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Luxembourg",352,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Macau",853,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Macedonia (FYR)",389,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Madagascar",261,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Malawi",265,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Malaysia",60,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Maldives",960,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Mali",223,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Malta",356,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Marshall Islands",692,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Martinique",596,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Mauritania",222,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Mauritius",230,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Mayotte, Comoros Is.",269,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Mexico",52,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Moldova",373,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Monaco",377,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Mongolia",976,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Morocco",212,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Mozambique",258,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Myanmar (Burma)",95,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Namibia",264,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Nauru",674,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Nepal",977,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Netherlands",31,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Netherlands Antilles",599,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("New Caledonia",687,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("New Zealand",64,"2(\\d){6,13}$","(3(\\d){7}$)|(4(\\d){7}$)|(6(\\d){7}$)|(7(\\d){7}$)|(8(\\d){7}$)","(83(\\d){6}$)|(86(\\d){6}$)|(87(\\d){6}$)|(120(\\d){5,6}$)|(809(\\d){5,6}$)|(8352(\\d){4,5}$)"),
                new CountryDetails("Nicaragua",505,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Niger",227,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Nigeria",234,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Niue",683,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Norway",47,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Oman",968,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Pakistan",92,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Palau",680,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Palestine",970,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Panama",507,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Papua New Guinea",675,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Paraguay",595,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Peru",51,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Philippines",63,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Poland",48,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Portugal",351,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Qatar",974,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Rep. of Georgia",995,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Reunion Island",262,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Romania",40,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Russia/Kazakhstan",7,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Rwanda",250,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Saint Helena",290,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("San Marino",378,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("São Tomé & Principé",239,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Saudi Arabia",966,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Senegal",221,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Seychelles",248,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Sierra Leone",232,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Singapore",65,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Slovakia",421,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Slovenia",386,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Solomon Islands",677,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Somalia",252,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("South Africa",27,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Spain",34,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Sri Lanka",94,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("St Pierre & Miquélon",508,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Sudan",249,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Suriname",597,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Swaziland",268,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Sweden",46,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Switzerland",41,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Syria",963,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Taiwan",886,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Tajikistan",992,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Tanzania",255,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Thailand",66,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Togo",228,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Tokelau",690,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Tonga",676,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Tunisia",216,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Turkey",90,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Turkmenistan",993,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Tuvalu",688,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Uganda",256,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Ukraine",380,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("United Arab Emirates",971,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("United Kingdom",44,"7(\\d){9}$","[12](\\d){9}$","8(\\d){9}$"),
                new CountryDetails("United States/Canada",1,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Uruguay",598,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Uzbekistan",998,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Vanuatu",678,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Venezuela",58,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Vietnam",84,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Wallis and Futuna",681,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Western Samoa",685,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Yemen",967,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Yugoslavia",381,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Zaire",243,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Zambia",260,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$"),
                new CountryDetails("Zimbabwe",263,"[\\d-[0]](\\d){7,9}$","[\\d-[0]](\\d){7,9}$")
                      });


                    // Must run after _all is assigned. UpdateCountriesFromFile reads All, and if
                    // _all were still null, that read would start the build again recursively
                    // inside the same lock. Here the reentrant read sees the non-null list and
                    // returns it at once, so file entries merge into this same instance.
                    UpdateCountriesFromFile();
                }
                // Returns the same instance on every call. A caller that adds to or removes from
                // it changes the table for the whole process, including the shortcuts and
                // CountryOfPhoneNumber.
                return _all;
            }
        }

        /// <summary>
        /// Loads the contents of Countries.xml in the executing directory and check against the list of 
        /// countries currently loaded. If a country is not found, inserts the country into the current list.
        /// If the country is found, updates the details of the country that in the current list.
        /// </summary>
        private static void UpdateCountriesFromFile()
        {
            // BaseDirectory is the application's base directory, not the current working
            // directory, so changing the working directory does not change where the file is
            // looked for.
            string binDirectory = AppDomain.CurrentDomain.BaseDirectory;
            string filepath = Path.Combine(binDirectory, "Countries.xml");

            // Any failure from here on, such as malformed XML or an unreadable file, is logged and
            // swallowed, so All still returns at least the built-in table.
            try
            {
                // A missing file leaves the built-in table as it is, with nothing logged.
                if (File.Exists(filepath))
                {
                    // The file must hold a serialized List<CountryDetails>. Under default
                    // XmlSerializer naming, its root element is ArrayOfCountryDetails.
                    var xmlSerializer = new XmlSerializer(typeof(List<CountryDetails>));

                    // The using block closes the file even when deserialization throws.
                    using (var reader = XmlReader.Create(filepath))
                    {
                        // A file whose root element this serializer does not accept is skipped
                        // silently, with no exception and nothing logged.
                        if (xmlSerializer.CanDeserialize(reader))
                        {
                            // The whole file is deserialized before any entry is applied, so an
                            // XML error here leaves the table untouched.
                            var countries = (List<CountryDetails>)xmlSerializer.Deserialize(reader);
                            // Entries are applied in file order against the live list. A name
                            // listed twice in the file ends with the values of its last
                            // occurrence: the first occurrence is merged or appended, and the
                            // second then finds that entry and overwrites it.
                            countries.ForEach(newDetails =>
                                                  {
                                                      // Matching is by exact, case-sensitive Country, so
                                                      // an entry named "australia" would not update
                                                      // "Australia" but would be appended as a new
                                                      // country. All re-enters the lock held by the build
                                                      // and returns the list being filled.
                                                      var existingDetails = All.Find(countryDetails => countryDetails.Country == newDetails.Country);
                                                      // The Country name itself is never changed by the
                                                      // merge, so every built-in name stays in the list.
                                                      if (existingDetails != null)
                                                      {
                                                          // All four fields are copied unconditionally. The
                                                          // file entry's value replaces the built-in one even
                                                          // when it is null or the type's default.
                                                          existingDetails.ValidationCode = newDetails.ValidationCode;
                                                          existingDetails.ServiceNoValidationCode = newDetails.ServiceNoValidationCode;
                                                          // Changing Prefix here changes what the int indexer
                                                          // and CountryOfPhoneNumber resolve, because both
                                                          // read Prefix from these same objects.
                                                          existingDetails.Prefix = newDetails.Prefix;
                                                          existingDetails.VoiceValidationCode = newDetails.VoiceValidationCode;
                                                      }
                                                      else
                                                      {
                                                          // New names go to the end of the list. If an
                                                          // appended entry shares a prefix with an earlier
                                                          // entry, the prefix lookups keep returning the
                                                          // earlier one.
                                                          All.Add(newDetails);
                                                      }
                                                  });

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error goes to the logger in the messaging settings. Because _all is already
                // non-null, the file is not read again later in the process, even if this failure
                // was temporary.
                MessageController.Settings.Logger.WriteException(ex);
            }
        }

    }
}
