/*
 * Declares the typed bodies of the REST client's replies. Each class that derives from
 * StandardResponse also gets the status block, the session and endpoint fields, GetJson and a
 * Login flag; the other classes are records held inside those replies. The namespace
 * RestResponseModels is opened several times, and every block adds to the same namespace,
 * ZendaDex.Core.AIMSiRestClient.RestResponseModels. A last block puts MobileLayout into a
 * different namespace that has the same short name. Besides plain properties, the code has
 * read-only display properties that format stored fields into strings or Xamarin.Forms colors, and
 * constructors that set starting values. Only CustomerOrderItem raises change notices, and no call
 * order is needed between any of these types.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Models;
using ZendaDex.Core.Models.RestResponseModel;
using ZendaDex.Core.Models.RestResponseModel.GenericModels;
using ModelResponses = ZendaDex.Core.Models.RestResponseModel.RestResponseModels;
using GenericResponses = ZendaDex.Core.Models.RestResponseModel.GenericModels.RestResponseModels;
using System.Linq;

namespace ZendaDex.Core.AIMSiRestClient
{
    namespace RestResponseModels
    {
        /// <summary>
        /// ProgramList has no starting value, so on a new instance it is null and must be checked
        /// before it is enumerated.
        /// </summary>
        public class AccessList : StandardResponse
        {
            public IList<string> ProgramList { get; set; }
        }

        public class AddChangeContactRecord : StandardResponse
        {
            string Ref { get; set; }
        }

        /// <summary>
        /// PossibleDuplicates reuses CustomerSearchRecord, the row type that SearchCustomers and
        /// MatchCustomer also return, so FullName, FullAddress and the other display helpers work
        /// on these rows as well.
        /// </summary>
        public class AddCustomer : StandardResponse
        {
            public int Id { get; set; }
            public List<CustomerSearchRecord> PossibleDuplicates { get; set; }
        }

        /// <summary>
        /// Environment and Branding both start null here. A BrandingObj fills in its own nested
        /// parts only once one has been created.
        /// </summary>
        public class BrandingResponse : StandardResponse
        {
            /// <summary>
            /// Resolves to the Environment class below, not System.Environment.
            /// </summary>
            public Environment Environment { get; set; }
            public BrandingObj Branding { get; set; }
        }

        /// <summary>
        /// Districts is a list of C2BDistrictGeneric, whose SchoolString formats the school count
        /// of each district for display.
        /// </summary>
        public class C2BGetDistrictInfo : StandardResponse
        {
            public List<C2BDistrictGeneric> Districts { get; set; }
            public bool TeacherTableExists { get; set; }

            /// <summary>
            /// Starts Districts as an empty list, so a new instance can be enumerated without a
            /// null check. TeacherTableExists keeps its default of false.
            /// </summary>
            public C2BGetDistrictInfo()
            {
                Districts = new List<C2BDistrictGeneric>();
            }
        }

        /// <summary>
        /// InstrumentDetails has no starting value, unlike the list replies around it, so it is
        /// null on a new instance until it is assigned.
        /// </summary>
        public class C2BGetInstrumentDetail : StandardResponse
        {
            public C2BInstrumentDetailGeneric InstrumentDetails { get; set; }
            /// <summary>
            /// The alias points to MobileLayout in
            /// ZendaDex.Core.Models.RestResponseModel.RestResponseModels. That is a different namespace
            /// that happens to share the name RestResponseModels with this one.
            /// </summary>
            public ModelResponses.MobileLayout MobileLayout { get; set; }
        }

        public class C2BGetInstrumentInfo : StandardResponse
        {
            public List<C2BInstrumentGeneric> Instruments { get; set; }

            /// <summary>
            /// Creates Instruments empty so that readers can loop over it at once; each instrument
            /// then builds its own GradeList and DeliveryList in its constructor.
            /// </summary>
            public C2BGetInstrumentInfo()
            {
                Instruments = new List<C2BInstrumentGeneric>();
            }
        }

        public class C2BGetPlanInfo : StandardResponse
        {
            public List<C2BPlanGeneric> Plans { get; set; }

            /// <summary>
            /// Plans starts as an empty list, so a reply with no plans looks the same as a fresh
            /// instance: zero items, never null, unless null is assigned later.
            /// </summary>
            public C2BGetPlanInfo()
            {
                Plans = new List<C2BPlanGeneric>();
            }
        }

        public class C2BGetSchoolInfo : StandardResponse
        {
            public List<C2BSchoolGeneric> Schools { get; set; }

            /// <summary>
            /// Schools starts empty here. Each C2BSchoolGeneric row carries its own district name
            /// and teacher count.
            /// </summary>
            public C2BGetSchoolInfo()
            {
                Schools = new List<C2BSchoolGeneric>();
            }
        }

        public class C2BGetTeacherInfo : StandardResponse
        {
            public List<C2BTeacherGeneric> Teachers { get; set; }
            /// <summary>
            /// PlanCode here is a bare string, while C2BInstrumentDetailGeneric carries a full
            /// C2BPlanCodeGeneric object under the same property name.
            /// </summary>
            public string PlanCode { get; set; }

            /// <summary>
            /// Only Teachers is created. PlanCode stays null until it is assigned.
            /// </summary>
            public C2BGetTeacherInfo()
            {
                Teachers = new List<C2BTeacherGeneric>();
            }
        }

        public class C2BGetUnfinishedContracts : StandardResponse
        {
            public List<UnfinishedContract> UnfinishedContracts { get; set; }
            public string Topic { get; set; }

            /// <summary>
            /// UnfinishedContracts starts empty. Topic is a separate string beside the list, and
            /// nothing here ties it to any one contract.
            /// </summary>
            public C2BGetUnfinishedContracts()
            {
                UnfinishedContracts = new List<UnfinishedContract>();
            }
        }

        /// <summary>
        /// Declares nothing beyond StandardResponse, so only the inherited Status, SessionID,
        /// endpoint and OAuthToken fields carry data.
        /// </summary>
        public class C2BPostContract : StandardResponse
        {
        }

        /// <summary>
        /// The four values come back together. BaseUrl also appears on GetPayPage, but nothing in
        /// this code relates the two.
        /// </summary>
        public class C2BPostRental : StandardResponse
        {
            public bool PaymentRequired { get; set; }
            public string Topic { get; set; }
            public string WebRef { get; set; }
            public string BaseUrl { get; set; }
        }

        /// <summary>
        /// Has no members of its own; the outcome is read only from the inherited Status block.
        /// </summary>
        public class C2BSetContractSerial : StandardResponse
        {
        }

        /// <summary>
        /// CheckAfter is an int that defaults to 0 on a new instance. Token comes back beside it,
        /// and Token is also the field name on RefreshSession and SignOn.
        /// </summary>
        public class CheckSession : StandardResponse
        {
            public int CheckAfter { get; set; }
            public string Token { get; set; }
        }

        public class DeviceNotification : StandardResponse
        {
        }

        public class EditInventory : StandardResponse
        {
        }

        /// <summary>
        /// This is the row type of InventoryDetail.AddOns. The SadPk, SkuPk and CatPk names are
        /// kept as they stand, and Price is a double rather than a decimal.
        /// </summary>
        public class AddOnDetail
        {
            public long SadPk { get; set; }

            public long SkuPk { get; set; }

            public long CatPk { get; set; }

            public string Item { get; set; }

            public string Description { get; set; }

            public double Price { get; set; }
        }

        /// <summary>
        /// StartTime and StartTimeString both describe the start. Nothing here derives one from the
        /// other, so whoever sets one must keep the other in step.
        /// </summary>
        public class AvailabilityInfo
        {
            public DateTime StartTime { get; set; }
            public string StartTimeString { get; set; }
            public int Length { get; set; }
            public int InstructorId { get; set; }
            public long LocationId { get; set; }
        }

        /// <summary>
        /// One image can be given three ways: a URL, a file path, or a string named ImageStream.
        /// None of them is required, and nothing here chooses between them.
        /// </summary>
        public class BrandImage
        {
            public string Url { get; set; }
            public string FilePath { get; set; }
            public string ImageStream { get; set; }
        }

        public class BrandingObj
        {
            public string EnvironmentName { get; set; }
            public string AppTitle { get; set; }
            public string RegistrationText { get; set; }
            public string PublicStoreName { get; set; }

            public BrandingColors BrandingColors { get; set; }
            public BrandingImages BrandingImages { get; set; }
            public MenuCaptions MenuCaptions { get; set; }
            public List<MenuModel> CustomMenus { get; set; }
            public AppStoreSetup AppStoreSetup { get; set; }

            /// <summary>
            /// Creates every nested branding part at once, so reading
            /// Branding.BrandingColors.Primary on a fresh object gives null from the property
            /// instead of failing on a null BrandingColors. The BrandImage members inside
            /// BrandingImages are not created, so LoginTopLogo and the other logos are still null.
            /// </summary>
            public BrandingObj()
            {
                BrandingColors = new BrandingColors();
                BrandingImages = new BrandingImages();
                MenuCaptions = new MenuCaptions();
                CustomMenus = new List<MenuModel>();
                AppStoreSetup = new AppStoreSetup();
            }
        }

        /// <summary>
        /// Every color is held as a string. ColorExtentions.ToColor, used further down, is the kind
        /// of call that turns such a string into a Xamarin.Forms color. The format of the strings
        /// is not fixed in this class.
        /// </summary>
        public class BrandingColors
        {
            public string Primary { get; set; }
            public string LabelColor { get; set; }
            public string ErrorMessages { get; set; }
            public string MenuBackgroundColor { get; set; }
            public string MenuCellBackgroundColor { get; set; }
            public string MenuCellSelectedColor { get; set; }
            public string MenuCellSeperatorColor { get; set; }
            public string MenuCellTextColor { get; set; }
            public string ViewBackgroundColor { get; set; }
            public string LabelTextErrorColor { get; set; }
            public string EditTextColor { get; set; }
            public string EditBackgroundColor { get; set; }
            public string ButtonTextColor { get; set; }
            public string ButtonBackgroundColor { get; set; }
            public string ListCellTextColor { get; set; }
            public string ListCellBackgroundColor { get; set; }
            public string ListCellSeperatorColor { get; set; }
            public string NavigationBarTextColor { get; set; }
            public string NavigationBarBackgroundColor { get; set; }
            public string NavigationBarHamburgerTextColor { get; set; }
            public string PopupBodyBackgroundColor { get; set; }
            public string PopupBodyTextColor { get; set; }
            public string PopupHeaderBackgroundColor { get; set; }
            public string PopupHeaderTextColor { get; set; }
            public string GridLocationBackgroundColor { get; set; }
            public string GridLocationForegroundColor { get; set; }
            public string SelectionBackgroundColor { get; set; }
            public string SelectionForegroundColor { get; set; }
        }

        /// <summary>
        /// No constructor creates the four logos, so each one is null until it is set, even on the
        /// BrandingImages that BrandingObj creates.
        /// </summary>
        public class BrandingImages
        {
            public BrandImage LoginTopLogo { get; set; }
            public BrandImage LoginBottomLogo { get; set; }
            public BrandImage MenuLogo { get; set; }
            public BrandImage CompanyLogo { get; set; }
        }

        public class C2BAccessoryGeneric
        {
            public string AccessoryDesc { get; set; }
            public decimal Price { get; set; }
            public bool Required { get; set; }
            public bool Default { get; set; }
            public bool RequiresLocation { get; set; }
            public string Type { get; set; }
            public string Topic { get; set; }
            public long Id { get; set; }
            public int DisplayOrder { get; set; }
            public string Sku { get; set; }
            /// <summary>
            /// Formats Price with decimal.ToString() in the current culture, with no currency sign
            /// and with the scale the decimal carries. For example, 12.50m gives "12.50" in a
            /// culture that uses a dot.
            /// </summary>
            public string PriceStr
            {
                get { return Price.ToString(); }
            }
            /// <summary>
            /// IsSelected and IsDelivered sit beside the server fields. Nothing in this class sets
            /// them, so both start false.
            /// </summary>
            public bool IsSelected { get; set; }
            public bool IsDelivered { get; set; }

            public string ImageSource { get; set; }
            /// <summary>
            /// TaxAmount and CatNum are nullable, so a missing tax or category number can be told
            /// apart from zero.
            /// </summary>
            public decimal? TaxAmount { get; set; }
            public int? CatNum { get; set; }
        }

        public class C2BDistrictGeneric
        {
            public string DistrictName { get; set; }
            public int SchoolCount { get; set; }
            public int TeacherCount { get; set; }
            public string Topic { get; set; }
            public long Id { get; set; }
            /// <summary>
            /// Builds "&lt;count&gt; Schools" with no singular form. SchoolCount 1 gives "1
            /// Schools" and 0 gives "0 Schools". TeacherCount has no such helper.
            /// </summary>
            public string SchoolString
            {
                get { return string.Format("{0} Schools", SchoolCount); }
            }
        }

        /// <summary>
        /// Each amount field (DownPay, DownMaint, MoPay, MoMaint) has a nullable ...Tax partner, so
        /// a tax of null can be told apart from a tax of zero.
        /// </summary>
        public class C2BGradeGeneric
        {
            public int Level { get; set; }
            public string Grade { get; set; }
            public decimal DownPay { get; set; }
            public decimal? DownPayTax { get; set; }
            public decimal DownMaint { get; set; }
            public decimal? DownMaintTax { get; set; }
            public decimal MoPay { get; set; }
            public decimal? MoPayTax { get; set; }
            public decimal MoMaint { get; set; }
            public decimal? MoMaintTax { get; set; }
            public long Id { get; set; }
            public bool OutOfStock { get; set; }
            /// <summary>
            /// Joins Grade and MoPay as "&lt;Grade&gt; $&lt;MoPay&gt;". Grade "Student" with MoPay
            /// 19.99m gives "Student $19.99". MoPay is printed in the current culture with no
            /// rounding, and a null Grade prints as nothing, leaving " $19.99".
            /// </summary>
            public string InstrumentGrade { get { return string.Format("{0} ${1}", Grade, MoPay); } }
        }

        public class C2BInstrumentDetailGeneric
        {
            public C2BPlanCodeGeneric PlanCode { get; set; }
            public C2BTeacherGeneric Teacher { get; set; }
            public C2BSchoolGeneric School { get; set; }
            public string DeliveryDate { get; set; }
            public string SalesPerson { get; set; }
            public C2BDistrictGeneric District { get; set; }
            public C2BInstrumentGeneric Instrument { get; set; }
            public C2BGradeGeneric Grade { get; set; }
            /// <summary>
            /// The three lists share the C2BAccessoryGeneric row type. Which list an item sits in
            /// is the only thing that separates accessories from delivery and maintenance options.
            /// </summary>
            public List<C2BAccessoryGeneric> AccessoryList { get; set; }
            public List<C2BAccessoryGeneric> DeliveryList { get; set; }
            public List<C2BAccessoryGeneric> MaintenanceList { get; set; }
            /// <summary>
            /// Creates the three accessory lists empty. The single-object members (PlanCode,
            /// Teacher, School, DeliveryDate, SalesPerson, District, Instrument, Grade) stay null
            /// until they are assigned.
            /// </summary>
            public C2BInstrumentDetailGeneric()
            {
                AccessoryList = new List<C2BAccessoryGeneric>();
                DeliveryList = new List<C2BAccessoryGeneric>();
                MaintenanceList = new List<C2BAccessoryGeneric>();
            }
        }

        public class C2BInstrumentGeneric
        {
            public string InstrumentName { get; set; }
            public string Sku { get; set; }
            public string Topic { get; set; }
            public string Image { get; set; }
            public int Level { get; set; }
            public decimal? RentPrice { get; set; }
            public decimal? CashPrice { get; set; }
            public string Token { get; set; }
            public long InstrumentId { get; set; }
            public long InstrumentTeacherId { get; set; }
            public List<C2BGradeGeneric> GradeList { get; set; }
            public List<C2BAccessoryGeneric> DeliveryList { get; set; }
            /// <summary>
            /// HasGrades is a stored flag and is not computed from GradeList, so the two can
            /// disagree if only one of them is set.
            /// </summary>
            public bool HasGrades { get; set; }
            public int DisplayOrder { get; set; }

            /// <summary>
            /// Formats RentPrice as "$ &lt;amount&gt;" with a space after the sign. When RentPrice
            /// is null, string.Format prints the item as empty and the result is "$ ". CashPrice is
            /// not used here.
            /// </summary>
            public string Price
            {
                get { return string.Format("$ {0}", RentPrice); }
            }
            /// <summary>
            /// Creates GradeList and DeliveryList empty, so the grade and delivery pickers built
            /// from an instrument can loop over them without null checks.
            /// </summary>
            public C2BInstrumentGeneric()
            {
                GradeList = new List<C2BGradeGeneric>();
                DeliveryList = new List<C2BAccessoryGeneric>();
            }
        }

        /// <summary>
        /// Has the same fields as C2BPlanGeneric except Id. This is the plan type used inside
        /// C2BInstrumentDetailGeneric, while C2BGetPlanInfo lists C2BPlanGeneric.
        /// </summary>
        public class C2BPlanCodeGeneric
        {
            public string Code { get; set; }
            public string Name { get; set; }
            public int Months { get; set; }
            public string Topic { get; set; }
            public string Url { get; set; }
            public string FinalTopic { get; set; }
        }

        public class C2BPlanGeneric
        {
            public long Id { get; set; }
            public string Code { get; set; }
            public string Name { get; set; }
            public int Months { get; set; }
            public string Topic { get; set; }
            public string FinalTopic { get; set; }
            public string Url { get; set; }

            /// <summary>
            /// Builds a label from Code and Name, using Utils.IsEmpty for each test. Code "R12"
            /// with Name "Rental" gives "R12 - Rental". An empty Code with Name "Rental" gives
            /// "&lt;BLANK&gt; - Rental". Code "R12" with an empty Name gives just "R12".
            /// </summary>
            public string CodeName
            {
                get
                {
                    var val = "";
                    if (!Utils.IsEmpty(Code))
                    {
                        val += Code;
                    }
                    else
                    {
                        // The literal "<BLANK>" takes Code's place whenever Utils.IsEmpty reports
                        // Code as empty, so the label never starts with the " - " joiner.
                        val += "<BLANK>";
                    }
                    if (!Utils.IsEmpty(Name))
                    {
                        val += " - " + Name;
                    }

                    return val;
                }
            }
        }

        public class C2BSchoolGeneric
        {
            public string SchoolName { get; set; }
            public string DistrictName { get; set; }
            public int TeacherCount { get; set; }
            public string Topic { get; set; }
            public long Id { get; set; }
        }

        public class C2BTeacherGeneric
        {
            public string TeacherName { get; set; }
            public string SchoolName { get; set; }
            public string DistrictName { get; set; }
            public string Topic { get; set; }
            public long Id { get; set; }
        }

        /// <summary>
        /// This is the customer row returned by customer searches, AddCustomer duplicate checks,
        /// MatchCustomer and CustomerInfoRequest. Of the three flags, OpenInvoices and
        /// RentalActivity have display helpers below; Hold has none.
        /// </summary>
        public class CustomerSearchRecord
        {
            public long Id { get; set; }
            public long Pk { get; set; }
            public int Acct { get; set; }
            public string Last { get; set; }
            public string Name { get; set; }
            public string Addr1 { get; set; }
            public string Addr2 { get; set; }
            public string City { get; set; }
            public string St { get; set; }
            public string Zip { get; set; }
            public string Phone { get; set; }
            public string Email { get; set; }
            public string StLoc { get; set; }
            public bool OpenInvoices { get; set; }
            public bool RentalActivity { get; set; }
            public bool Hold { get; set; }

            /// <summary>
            /// Shows the flag as "*" when it is true and as an empty string when it is false.
            /// RentalActivityStr does the same for RentalActivity.
            /// </summary>
            public string OpenInvoicesStr
            {
                get { return OpenInvoices ? "*" : ""; }
            }

            public string RentalActivityStr
            {
                get { return RentalActivity ? "*" : ""; }
            }

            /// <summary>
            /// Puts Name first and Last after one space. Name "A" with Last "B" gives "A B"; a null
            /// Name gives " B" with a leading space.
            /// </summary>
            public string FullName
            {
                get { return Name + " " + Last; }
            }

            public string Barcode { get; set; }
            /// <summary>
            /// Returns two lines when Addr2 is null or empty, and three lines otherwise. The last
            /// line joins City, St and Zip with bare commas and no spaces: Addr1 "A1", City "C", St
            /// "S", Zip "Z" give "A1\nC,S,Z", and adding Addr2 "A2" gives "A1\nA2\nC,S,Z".
            /// </summary>
            public string FullAddress
            {
                get
                {
                    if (string.IsNullOrEmpty(Addr2))
                    {
                        return string.Format("{0}\n{1},{2},{3}", Addr1, City, St, Zip);
                    }

                    return string.Format("{0}\n{1}\n{2},{3},{4}", Addr1, Addr2, City, St, Zip);
                }
            }

            /// <summary>
            /// MatchedOn is virtual, so a derived record can override how it is read or stored.
            /// SearchInventoryRecord has a MatchedOn of its own, but it is not related to this one
            /// by type.
            /// </summary>
            public virtual string MatchedOn { get; set; }

            /// <summary>
            /// AdditionalDetails is null unless it is set. When present, it brings dates, notes, a
            /// charge flag, and the tax authority, customer default and location records.
            /// </summary>
            public CustomerAdditionalDetail AdditionalDetails { get; set; }
        }

        public class CustomerAdditionalDetail
        {
            /// <summary>
            /// CreationDate and LastModifiedDate are not nullable, so an unset value reads as
            /// default(DateTime) rather than null.
            /// </summary>
            public DateTime CreationDate { get; set; }
            public DateTime LastModifiedDate { get; set; }
            public string Notes { get; set; }
            public bool CanCharge { get; set; }
            public TaxAuthorityInfo TaxAuthority { get; set; }
            public CustomerDefaultInfo CustomerDefault { get; set; }
            public LocationInfo Location { get; set; }
        }

        public class CustomerDefaultInfo
        {
            public long Id { get; set; }
            public string Desc { get; set; }
            public string ShortDesc { get; set; }

            /// <summary>
            /// Formats as "&lt;Id&gt; (&lt;Desc&gt;)", so Id 3 with Desc "Retail" gives "3
            /// (Retail)". ShortDesc is not used here, unlike LocationInfo.FullDisplayStr, which
            /// starts with ShortDesc.
            /// </summary>
            public string FullDisplayStr
            {
                get { return string.Format("{0} ({1})", Id, Desc); }
            }
        }

        public class CustomMenu
        {
            public string Title { get; set; }
            public string Url { get; set; }
            public bool Enabled { get; set; }
        }

        /// <summary>
        /// WeekDayInt and WeekDay give the same day as a number and as a name. Nothing here derives
        /// one from the other, so both must be supplied together and kept in agreement.
        /// </summary>
        public class DayTimeInfoObj
        {
            public int WeekDayInt { get; set; }
            public string WeekDay { get; set; }
            public DateTime StartTime { get; set; }
            public string StartTimeString { get; set; }
        }

        /// <summary>
        /// One node of a server-built form. The lower-case names follow the JSON keys, as
        /// MobileLayout's do. Every number and flag is nullable, so an absent key stays null
        /// instead of becoming 0 or false. The elements list holds child Elements, to any depth.
        /// </summary>
        public class Element
        {
            public string id { get; set; }
            public string type { get; set; }
            public string label { get; set; }
            public string placeholder { get; set; }
            public string value { get; set; }
            public int? min { get; set; }
            public int? max { get; set; }
            public int? height { get; set; }
            public int? width { get; set; }
            public bool? required { get; set; }
            public string requiredtext { get; set; }
            public string errortext { get; set; }
            public bool? selected { get; set; }
            public bool? disabled { get; set; }
            public bool? totalamount { get; set; }
            public bool? addvalue { get; set; }
            public int? fontsize { get; set; }
            public int? margin { get; set; }
            public string mask { get; set; }
            public string backgroundcolor { get; set; }
            public string textcolor { get; set; }
            public string textalign { get; set; }
            public string keyboard { get; set; }
            public string ontap { get; set; }
            /// <summary>
            /// values is a flat list of strings, while map holds name/value pairs. Either one may
            /// be null on a given element, so both must be checked before use.
            /// </summary>
            public List<string> values { get; set; }
            public List<Element> elements { get; set; }
            public List<Map> map { get; set; }
        }

        /// <summary>
        /// A name/value pair inside Element.map. Both parts are strings, and nothing here stops the
        /// same name from appearing twice in one map.
        /// </summary>
        public class Map
        {
            public string name { get; set; }
            public string value { get; set; }
        }

        /// <summary>
        /// This class shadows System.Environment anywhere inside RestResponseModels. To use
        /// the runtime Environment here, write System.Environment in full.
        /// </summary>
        public class Environment
        {
            public string EnvironmentName { get; set; }
            public string HomeWebSite { get; set; }
            public string FeedbackWebSite { get; set; }
            public string ContactusWebSite { get; set; }
            public string HelpWebSite { get; set; }

            /// <summary>
            /// Settings is a list of Setting key/value pairs. The list is not created here, and
            /// nothing stops a key from appearing twice, so a lookup by key has to decide which
            /// entry wins.
            /// </summary>
            public List<Setting> Settings { get; set; }
        }

        public class GroupClassInfo
        {
            /// <summary>
            /// DayTimeInfo is typed as IEnumerable, so it can be enumerated, but it is not indexed
            /// or counted without LINQ. Each entry pairs a weekday with a start time.
            /// </summary>
            public IEnumerable<DayTimeInfoObj> DayTimeInfo { get; set; }
            public DateTime StartDate { get; set; }
            public DateTime EndDate { get; set; }
            public Guid Guid { get; set; }
            public int Length { get; set; }
            public int InstructorId { get; set; }
            public long LocationId { get; set; }
            public string ClassName { get; set; }
            public string ClassDesc { get; set; }
            /// <summary>
            /// CurrentClassMembers and MaxClassMembers show how full a class is. Nothing here
            /// enforces that the current count stays at or below the maximum.
            /// </summary>
            public int MaxClassMembers { get; set; }
            public int CurrentClassMembers { get; set; }
            public string Notes { get; set; }
        }

        /// <summary>
        /// GetSchedulingClassInfo and GetSchedulingGroupings both return sequences of this same
        /// id/description pair, and TypeInfo refers to one through GroupingId and GroupingDesc.
        /// </summary>
        public class GroupingInfo
        {
            public long Id { get; set; }
            public string Desc { get; set; }
        }

        /// <summary>
        /// Holds only a URL, unlike ImageInfo, which also carries a stream string, a size and an
        /// optional key.
        /// </summary>
        public class Image
        {
            public string Url { get; set; }
        }

        public class ImageInfo
        {
            public string Url { get; set; }
            public string ImageStream { get; set; }
            public string ImageSize { get; set; }
            /// <summary>
            /// UriPk is nullable, so an image without that key keeps null rather than 0.
            /// </summary>
            public long? UriPk { get; set; }
        }

        /// <summary>
        /// Seven independent day flags, all false on a new instance. Nothing here requires at least
        /// one of them to be set.
        /// </summary>
        public class InstructorAvailabilityInfo
        {
            public bool Sunday { get; set; }
            public bool Monday { get; set; }
            public bool Tuesday { get; set; }
            public bool Wednesday { get; set; }
            public bool Thursday { get; set; }
            public bool Friday { get; set; }
            public bool Saturday { get; set; }
        }

        public class InstructorInfo
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public string Email { get; set; }
            public string Topic { get; set; }
            /// <summary>
            /// Despite its name, this property is typed AvailabilityInfo (start time, length,
            /// instructor and location), not the InstructorAvailabilityInfo class with its day
            /// flags.
            /// </summary>
            public AvailabilityInfo InstructorAvailabilityInfo { get; set; }
        }

        public class InventoryDetailAttribute
        {
            public string Name { get; set; }
            public string Value { get; set; }
        }

        /// <summary>
        /// Holds stock and pricing for one item at one location. The prices are doubles, while
        /// CurrentSpotCheckQty, QtyOut and QtyOnOrder are decimals, so arithmetic that mixes the
        /// two needs an explicit conversion.
        /// </summary>
        public class InventoryDetailByLocation
        {
            public long SaqPk { get; set; }
            public LocationInfo LocationInfo { get; set; }
            public List<InventoryDetailBySerial> Serials { get; set; }
            public double Retail { get; set; }
            public double CustomerPrice { get; set; }
            public double OurPrice { get; set; }
            /// <summary>
            /// SalePrice is the only nullable price here, so having no sale price can be told apart
            /// from a sale price of 0.
            /// </summary>
            public double? SalePrice { get; set; }
            public string SaleInfo { get; set; }
            public double PriceA { get; set; }
            public double PriceB { get; set; }
            public double PriceC { get; set; }
            public double MinPrice { get; set; }
            public bool AllowPriceChange { get; set; }
            public double Qty { get; set; }
            public double QtyAvail { get; set; }
            public int ReorderMin { get; set; }
            public int ReorderMax { get; set; }
            public double AverageCost { get; set; }
            public double WeightedCost { get; set; }
            public string Locator { get; set; }
            public string SelectionCode { get; set; }
            public string SelectionCodeDescription { get; set; }
            public double Spiff { get; set; }
            public decimal? CurrentSpotCheckQty { get; set; }
            public decimal QtyOut { get; set; }
            public decimal QtyOnOrder { get; set; }
            /// <summary>
            /// Reads Desc through ?., so a null LocationInfo gives null instead of throwing. Loc
            /// below does the same with ShortDesc.
            /// </summary>
            public string Location
            {
                get
                {
                    var ret = this.LocationInfo?.Desc;
                    return ret;
                }
            }
            public string Loc
            {
                get
                {
                    var ret = this.LocationInfo?.ShortDesc;
                    return ret;
                }
            }
        }

        public class InventoryDetailBySerial
        {
            public long SasPk { get; set; }
            public string Serial { get; set; }
            public double Retail { get; set; }
            public double OurPrice { get; set; }
            /// <summary>
            /// Here SalePrice is a plain double, unlike the nullable one on
            /// InventoryDetailByLocation, so an unset value reads as 0.
            /// </summary>
            public double SalePrice { get; set; }
            public string Status { get; set; }
            public string SaleInfo { get; set; }
            public double PriceA { get; set; }
            public double PriceB { get; set; }
            public double PriceC { get; set; }
            public double MinPrice { get; set; }
            public bool AllowPriceChange { get; set; }
            public double Cost { get; set; }
            public double WeightedCost { get; set; }
            public List<InventoryDetailAttribute> Attributes { get; set; }
            public int CustomerAcct { get; set; }

            /// <summary>
            /// Uses double.ToString() in the current culture with the general format, so 12.5
            /// prints as "12.5", not "12.50".
            /// </summary>
            public string OurPriceStr
            {
                get { return OurPrice.ToString(); }
            }
        }

        /// <summary>
        /// Holds data for one variant. Each variant carries its own attributes, vendor cost and a
        /// list of InventoryDetailByLocation, so stock for one SKU is found by going from
        /// VariantDetails to LocationDetails.
        /// </summary>
        public class InventoryDetailByVariant
        {
            public long SkuPk { get; set; }
            public string Sku { get; set; }
            public double VendorCost { get; set; }
            public string VendorName { get; set; }
            public List<InventoryDetailAttribute> Attributes { get; set; }
            public List<InventoryDetailByLocation> LocationDetails { get; set; }
            /// <summary>
            /// Substitutes and Barcodes are plain string lists. Neither is created here, so both
            /// are null until set.
            /// </summary>
            public List<string> Substitutes { get; set; }
            public List<string> Barcodes { get; set; }
        }

        /// <summary>
        /// One attribute of a variant, shown as a name and value row.
        /// </summary>
        public class InventoryDetailByVariantChild
        {
            public string Name { get; set; }
            public string Value { get; set; }
        }

        /// <summary>
        /// One history line. Qty and Amt are decimals, and TraPk and CusPk are nullable, so a line
        /// with no such key holds null rather than 0.
        /// </summary>
        public class InventoryHistoryObj
        {
            public DateTime DateVal { get; set; }
            public int Acct { get; set; }
            public int Sub { get; set; }
            public string CusName { get; set; }
            public decimal Qty { get; set; }
            public decimal Amt { get; set; }
            public string Ref { get; set; }
            public string Type { get; set; }
            public string Serial { get; set; }
            public string Employee { get; set; }
            public string Stloc { get; set; }
            public string Dunn { get; set; }
            public string SoldDesc { get; set; }
            public string Tcp_rtncode { get; set; }
            public long? TraPk { get; set; }
            public long? CusPk { get; set; }
        }

        public class LocationInfo
        {
            public long Id { get; set; }
            public string Desc { get; set; }
            public string ShortDesc { get; set; }
            public string Region { get; set; }
            /// <summary>
            /// Latitude and Longitude are decimals. Nothing here checks their range.
            /// </summary>
            public decimal Latitude { get; set; }
            public decimal Longitude { get; set; }
            public bool Active { get; set; }

            /// <summary>
            /// Formats as "&lt;ShortDesc&gt; (&lt;Desc&gt;)", so "MN" and "Main" give "MN (Main)".
            /// A null part prints as nothing; for example, a null ShortDesc gives " (Main)".
            /// </summary>
            public string FullDisplayStr
            {
                get { return ShortDesc + " (" + Desc + ")"; }
            }
        }

        /// <summary>
        /// There is one caption per menu entry. C2BGetDistrictInfo here is only a string property
        /// that shares the reply class's name; it is not a reference to that class.
        /// </summary>
        public class MenuCaptions
        {
            public string Login { get; set; }
            public string Logout { get; set; }
            public string Home { get; set; }
            public string ScanInventory { get; set; }
            public string SearchInventory { get; set; }
            public string SearchHistoryInventory { get; set; }
            public string C2BGetDistrictInfo { get; set; }
            public string GetCustomerHistory { get; set; }
            public string RentInstrument { get; set; }
            public string ViewSchedule { get; set; }
            public string CreditCards { get; set; }
            public string Settings { get; set; }
            public string Help { get; set; }
            public string Feedback { get; set; }
            public string Debug { get; set; }
            public string Info { get; set; }
            public string Crash { get; set; }
            public string JsonTestForm { get; set; }
            public string ScanApiQR { get; set; }
            public string SearchCustomer { get; set; }
        }

        /// <summary>
        /// A string pair returned in a list by GetResourceStrings. Nothing here indexes the pairs,
        /// so finding the Transposed value for an Original means searching that list, and
        /// duplicates are not prevented.
        /// </summary>
        public class ResourceString
        {
            public string Original { get; set; }
            public string Transposed { get; set; }
        }

        public class SearchInventoryRecord
        {
            /// <summary>
            /// Pk is an int here, whereas the SkuPk, SadPk and SasPk keys on other records are
            /// long, so moving a value between them needs a cast.
            /// </summary>
            public int Pk { get; set; }
            public string Description { get; set; }
            public string InventoryType { get; set; }
            public string Manufacturer { get; set; }
            public string Model { get; set; }
            public int Category { get; set; }
            public string CategoryDescription { get; set; }
            public int SubCategory { get; set; }
            public string SubCategoryDescription { get; set; }
            public string SelectionCode { get; set; }
            public string SelectionCodeDescription { get; set; }
            public string Sku { get; set; }
            public bool Discontinued { get; set; }
            /// <summary>
            /// These are twenty fixed attribute slots rather than a list. InventoryDetailByVariant
            /// and InventoryDetailBySerial hold attributes as lists of InventoryDetailAttribute
            /// instead.
            /// </summary>
            public string Attribute1 { get; set; }
            public string Attribute2 { get; set; }
            public string Attribute3 { get; set; }
            public string Attribute4 { get; set; }
            public string Attribute5 { get; set; }
            public string Attribute6 { get; set; }
            public string Attribute7 { get; set; }
            public string Attribute8 { get; set; }
            public string Attribute9 { get; set; }
            public string Attribute10 { get; set; }
            public string Attribute11 { get; set; }
            public string Attribute12 { get; set; }
            public string Attribute13 { get; set; }
            public string Attribute14 { get; set; }
            public string Attribute15 { get; set; }
            public string Attribute16 { get; set; }
            public string Attribute17 { get; set; }
            public string Attribute18 { get; set; }
            public string Attribute19 { get; set; }
            public string Attribute20 { get; set; }
            /// <summary>
            /// ComputerQuantity and AvailableQuantity are separate stored doubles. Nothing here
            /// derives one from the other.
            /// </summary>
            public double ComputerQuantity { get; set; }

            public double OurPrice { get; set; }
            public double CustomerPrice { get; set; }
            public double RetailPrice { get; set; }
            public double ActiveePrice { get; set; }
            public double PriceA { get; set; }
            public double PriceB { get; set; }
            public double PriceC { get; set; }
            public double MinPrice { get; set; }
            public double AvailableQuantity { get; set; }
            public bool IsMedia { get; set; }
            public bool HasImage { get; set; }
            public string Keywords { get; set; }
            public string KeywordsOrigin { get; set; }
            public string IconUrl { get; set; }
            public string MatchedOn { get; set; }
        }

        /// <summary>
        /// One section of a MobileLayout form. Its margin is a string, whereas Element.margin is an
        /// int?, and its elements list holds the Element tree for the section.
        /// </summary>
        public class Section
        {
            public string header { get; set; }
            public string id { get; set; }
            public string margin { get; set; }
            public List<Element> elements { get; set; }
        }

        public class ServiceEstimate
        {
            /// <summary>
            /// TicketNumber is a string, and EstimatedAmount is a decimal.
            /// </summary>
            public string TicketNumber { get; set; }
            public decimal EstimatedAmount { get; set; }
            public DateTime DateTime { get; set; }
            public string InventoryItem { get; set; }
            public string ServiceDescription { get; set; }
        }

        /// <summary>
        /// GroupingId and GroupingDesc point a type at a GroupingInfo by id. Nothing here checks
        /// that the id and the description belong together, and GroupingId is null when no grouping
        /// is given.
        /// </summary>
        public class TypeInfo
        {
            public long Id { get; set; }
            public string Desc { get; set; }
            public int Length { get; set; }
            public string Topic { get; set; }
            public string RecurranceType { get; set; }
            public string MembershipType { get; set; }
            public decimal Rate { get; set; }
            public long? GroupingId { get; set; }
            public string GroupingDesc { get; set; }
        }

        public class UnfinishedContract
        {
            public string Ref { get; set; }
            public DateTime DateTime { get; set; }
            public string Teacher { get; set; }
            public string Instrument { get; set; }
            public string CustomerName { get; set; }
            public int CustomerAcct { get; set; }
            public string StudentName { get; set; }
            /// <summary>
            /// Accessories uses C2BAccessory, the smaller accessory row with a Delivered flag, not
            /// C2BAccessoryGeneric.
            /// </summary>
            public IList<C2BAccessory> Accessories { get; set; }
            public string Notes { get; set; }
            public string LockedBy { get; set; }
            public string InstrumentGrade { get; set; }
            /// <summary>
            /// Locked is derived from LockedBy through the IsEmpty extension: it is false whenever
            /// IsEmpty reports LockedBy as empty and true for any other value. There is no separate
            /// lock flag to keep in step.
            /// </summary>
            public bool Locked
            {
                get { return LockedBy.IsEmpty() ? false : true; }
            }
            /// <summary>
            /// DeliveryDate is nullable, unlike DateTime above, so a contract without a delivery
            /// date keeps null.
            /// </summary>
            public DateTime? DeliveryDate { get; set; }
            public string Serial { get; set; }
            public string Email { get; set; }
            public string Phone { get; set; }
            public string WebNotes { get; set; }
            public string Salesperson { get; set; }
            public string Address { get; set; }
            public string Address2 { get; set; }
            public string City { get; set; }
            public string State { get; set; }
            public string Zip { get; set; }
            public string Country { get; set; }

            /// <summary>
            /// InvoiceCreated is a stored flag that nothing here sets, so it reads false until a
            /// value is supplied.
            /// </summary>
            public bool InvoiceCreated { get; set; }
        }

        public class C2BAccessory
        {
            public long Id { get; set; }
            public string Description { get; set; }
            public decimal Price { get; set; }
            public string Type { get; set; }
            public string Sku { get; set; }
            public int? Category { get; set; }
            public bool Delivered { get; set; }

            /// <summary>
            /// Formats Price with decimal.ToString() in the current culture, with no currency sign.
            /// This is the same rule as C2BAccessoryGeneric.PriceStr.
            /// </summary>
            public string PriceStr
            {
                get { return Price.ToString(); }
            }
        }

        public class UserDetails
        {
            public string Firstname { get; set; }
            public string LastName { get; set; }
            public string Email { get; set; }
            public string Type { get; set; }
            public string Location { get; set; }
            public string LocationName { get; set; }
            /// <summary>
            /// AccountNumber is nullable, so a user without an account number keeps null instead of
            /// 0.
            /// </summary>
            public int? AccountNumber { get; set; }
            public string TaxAuthority { get; set; }
            public string TaxAuthorityName { get; set; }
        }
    }

    namespace RestResponseModels
    {
        /// <summary>
        /// This namespace block adds to the same ZendaDex.Core.AIMSiRestClient.RestResponseModels
        /// namespace as the block above, so classes here use LocationInfo, ImageInfo and the others
        /// without qualification.
        /// </summary>
        public class GetCustomerHistory : StandardResponse
        {
            public List<Record> CustomerHistory { get; set; }

            /// <summary>
            /// Record is nested, so code outside this class names it GetCustomerHistory.Record.
            /// </summary>
            public class Record
            {
                public DateTime Date { get; set; }
                /// <summary>
                /// DateStr arrives alongside Date. Nothing here derives one from the other.
                /// </summary>
                public string DateStr { get; set; }
                public string Ref { get; set; }
                public string Desc { get; set; }
                public decimal Amount { get; set; }
                public decimal OrigAmount { get; set; }
                /// <summary>
                /// Formats with "N2", meaning two decimals with the current culture's group
                /// separators, so 1234.5 becomes "1,234.50" in an English culture. OrigAmountStr
                /// does the same for OrigAmount.
                /// </summary>
                public string AmountStr
                {
                    get { return Amount.ToString("N2"); }
                }
                public string OrigAmountStr
                {
                    get { return OrigAmount.ToString("N2"); }
                }
                public bool Late { get; set; }
                public string RefType { get; set; }
                public DateTime EstReceivedDate { get; set; }
                public string EstReceivedDateStr
                {
                    // Treats default(DateTime) as "no date" and returns an empty string. Any other
                    // value becomes "Est Rec Date: " followed by the culture's short date.
                    get { return EstReceivedDate != default(DateTime) ? "Est Rec Date: " + EstReceivedDate.ToShortDateString() : ""; }
                }
                public Xamarin.Forms.Color Color
                {
                    // Late records get ColorExtentions.ToColor("Red") and all others get
                    // ToColor("Black"). The color is looked up by name each time the property is
                    // read.
                    get { return Late ? ColorExtentions.ToColor("Red") : ColorExtentions.ToColor("Black"); }
                }
            }
        }

        public class GetCustomerTokens : StandardResponse
        {
            public List<CcInfo> CustomerTokens { get; set; }

            /// <summary>
            /// This nested CcInfo is separate from the top-level CcInfo used by ContractInfo. Its
            /// TokenPk is a long, it has no Primary flag, and it adds the expiry and display
            /// helpers below.
            /// </summary>
            public class CcInfo
            {
                public string TokenStr { get; set; }
                public string CardType { get; set; }
                public string LastFour { get; set; }
                public string Expiration { get; set; }
                public string ReasonOnFile { get; set; }
                public long TokenPk { get; set; }

                /// <summary>
                /// Picks a label from ExpirationDate. Null or default(DateTime) gives null. A date
                /// at or before now gives "Expired &lt;Expiration&gt;". A date within two months
                /// gives "Expiring soon &lt;Expiration&gt;", and a later date gives "Expires
                /// &lt;Expiration&gt;". Because ExpirationDate is the first day after the printed
                /// month, a card printed for the current month reads "Expiring soon".
                /// </summary>
                public string ExpirationInfo
                {
                    get
                    {
                        return ExpirationDate == null || ExpirationDate == default(DateTime) ? null :
                            ExpirationDate <= DateTime.Now ? "Expired " + Expiration :
                            ExpirationDate <= DateTime.Now.AddMonths(2) ? "Expiring soon " + Expiration : "Expires " + Expiration;
                    }
                }

                /// <summary>
                /// Parses Expiration as "month/two-digit year" and returns the first day of the
                /// month after it. A null Expiration gives null. A value starting with "X" gives
                /// default(DateTime), which ExpirationInfo turns into a null label and Color treats
                /// as past.
                /// </summary>
                public DateTime? ExpirationDate
                {
                    get
                    {
                        if (Expiration == null) return default(DateTime?);
                        if (Expiration.StartsWith("X")) return default(DateTime);

                        // A value without a slash, or whose month part is not a month number,
                        // yields null like an unknown expiry.
                        var parts = Expiration.Split('/');
                        if (parts.Length < 2 || !int.TryParse(parts[0], out int month) || month < 1 || month > 12) return default(DateTime?);
                        // The bool returned by TryParse for the year is not checked. When that part
                        // is not a number, the out variable holds 0.
                        int.TryParse(parts[1], out int year);

                        // Adds 2000 to the parsed year, so the year part is read as two digits: 25
                        // becomes 2025, and 0 becomes 2000. Per the note above, an unparsed year
                        // part also gives 0 and so 2000.
                        var ccDate = new DateTime(year + 2000, month, 1);

                        // Moves to the first day of the next month, so every day of the printed
                        // month comes before the returned value. "7/25" returns the first of month
                        // 8 of 2025, and "12/25" rolls over to the first of month 1 of 2026.
                        return ccDate.AddMonths(1);
                    }
                }

                /// <summary>
                /// Uses the branding error-message color when ExpirationDate is null, or at or
                /// before now, which includes the default(DateTime) returned for "X" values.
                /// Otherwise it uses the card cell text color. IOC.Services.Branding and its
                /// BrandingColors are read on every access, so they must be set before this
                /// property is read.
                /// </summary>
                public Xamarin.Forms.Color Color
                {
                    get
                    {
                        return ExpirationDate == null || ExpirationDate <= DateTime.Now
                            ? ColorExtentions.ToColor(IOC.Services.Branding.BrandingColors.ErrorMessages)
                            : ColorExtentions.ToColor(IOC.Services.Branding.BrandingColors.CCardCellTextColor);
                    }
                }

                /// <summary>
                /// Compares CardType, case-sensitively, against three type names, and each maps to
                /// its own .png file. Every other value, including an empty string or a different
                /// letter case, falls through to the last file. Equals is called on CardType
                /// itself, so CardType must not be null when this is read.
                /// </summary>
                public string CardTypeImgSource
                {
                    get
                    {
                        if (CardType.Equals("Visa"))
                        {
                            return "visa.png";
                        }
                        if (CardType.Equals("Mastercard"))
                        {
                            return "mastercard.png";
                        }
                        if (CardType.Equals("Discover"))
                        {
                            return "discover.png";
                        }
                        else
                        {
                            return "amex.png";
                        }
                    }
                }

                /// <summary>
                /// Joins CardType, four dots and LastFour, so type "T" with LastFour "1234" shows
                /// "T....1234". A null part prints as nothing.
                /// </summary>
                public string CardTypeAndNumber
                {
                    get
                    {
                        return CardType + "...." + LastFour;
                    }
                }
            }
        }

        public class GetImage : StandardResponse
        {
            public List<ImageInfo> Images { get; set; }

            /// <summary>
            /// Creates Images empty, unlike InventoryImage, whose list of the same ImageInfo rows
            /// is left null.
            /// </summary>
            public GetImage()
            {
                Images = new List<ImageInfo>();
            }
        }

        /// <summary>
        /// Carries the schedule in two forms: a flat list of Schedule entries, and a per-instructor
        /// list in which each ScheduleByInstructor pairs an InstructorInfo with its own Schedule
        /// list.
        /// </summary>
        public class GetInstructorSchedule : StandardResponse
        {
            public List<Schedule> InstructorSchedule { get; set; }
            /// <summary>
            /// Comes from the GenericModels RestResponseModels namespace through its alias, not from
            /// this namespace.
            /// </summary>
            public GenericResponses.InstructorTimeInfo InstructorTimeInfo { get; set; }
            public List<ScheduleByInstructor> ScheduleByInstructor { get; set; }
        }

        public class GetLocations : StandardResponse
        {
            public List<LocationInfo> Locations { get; set; }
        }

        /// <summary>
        /// PageHtml holds a whole HTML page as one string, with BaseUrl beside it. Nothing here
        /// combines or checks the two.
        /// </summary>
        public class GetPayPage : StandardResponse
        {
            public string PageHtml { get; set; }
            public string BaseUrl { get; set; }
        }

        public class GetResourceStrings : StandardResponse
        {
            public List<ResourceString> ResourceStrings { get; set; }
        }

        public class GetSchedulingCalender : StandardResponse
        {
            public int TimeIncrement { get; set; }
            /// <summary>
            /// Availabilities and GroupClasses are IEnumerable, so they are read by enumeration.
            /// Neither is created here, so both are null until assigned.
            /// </summary>
            public IEnumerable<AvailabilityInfo> Availabilities { get; set; }
            public IEnumerable<GroupClassInfo> GroupClasses { get; set; }
        }

        /// <summary>
        /// Has the same shape as GetSchedulingGroupings: a sequence of GroupingInfo id/description
        /// pairs.
        /// </summary>
        public class GetSchedulingClassInfo : StandardResponse
        {
            public IEnumerable<GroupingInfo> Groupings { get; set; }
        }

        public class GetSchedulingGroupings : StandardResponse
        {
            public IEnumerable<GroupingInfo> Groupings { get; set; }
        }

        public class GetSchedulingInstructors : StandardResponse
        {
            /// <summary>
            /// Each InstructorInfo carries an id, a name, an email, a topic and an
            /// AvailabilityInfo.
            /// </summary>
            public IEnumerable<InstructorInfo> Instructors { get; set; }
        }

        public class GetSchedulingLocations : StandardResponse
        {
            public IEnumerable<LocationInfo> Locations { get; set; }
        }

        /// <summary>
        /// Each TypeInfo row carries its length, rate, recurrence and membership strings, and an
        /// optional grouping.
        /// </summary>
        public class GetSchedulingTypes : StandardResponse
        {
            public IEnumerable<TypeInfo> Types { get; set; }
        }

        public class GetServiceEstimates : StandardResponse
        {
            public IEnumerable<ServiceEstimate> ServiceEstimates { get; set; }
        }

        /// <summary>
        /// Has no members of its own; the outcome is read only from the inherited Status block.
        /// </summary>
        public class GetTeeSlots : StandardResponse
        {
        }

        /// <summary>
        /// inventorypk is lower-case, unlike the other keys, and sits beside SadPk. Serials appear
        /// both here at item level and inside each InventoryDetailByLocation.
        /// </summary>
        public class InventoryDetail : StandardResponse
        {
            public long inventorypk { get; set; }
            public long SadPk { get; set; }
            public string InvType { get; set; }
            public string Model { get; set; }
            public string Description { get; set; }
            public string Mfg { get; set; }
            public int Category { get; set; }
            public string CategoryDescription { get; set; }
            public int SubCategory { get; set; }
            public string SubCategoryDescription { get; set; }
            public string SelectionCode { get; set; }
            public string SelectionCodeDescription { get; set; }
            public string Notes { get; set; }
            public List<ImageInfo> Images { get; set; }
            /// <summary>
            /// HasImages is a separate flag and is not derived from Images, so it can disagree with
            /// the list if one is set without the other.
            /// </summary>
            public bool HasImages { get; set; }
            public List<InventoryDetailByVariant> VariantDetails { get; set; }
            public List<AddOnDetail> AddOns { get; set; }
            public List<InventoryDetailBySerial> Serials { get; set; }
        }

        /// <summary>
        /// Nests a full InventoryDetail, which is itself a StandardResponse with its own Status,
        /// inside this reply.
        /// </summary>
        public class InventoryHistory : StandardResponse
        {
            public InventoryDetail InventoryDetail { get; set; }
            public IList<InventoryHistoryObj> HistoryRecords { get; set; }
        }

        public class LogEvents : StandardResponse
        {
            /// <summary>
            /// Data is typed as object, so its shape depends on the incoming JSON, and reading it
            /// needs a type check or conversion. LogOut and Ping declare the same member.
            /// </summary>
            public object Data { get; set; }
        }

        public class LogOut : StandardResponse
        {
            public object Data { get; set; }
        }

        /// <summary>
        /// Has no members of its own; only the inherited fields carry data.
        /// </summary>
        public class NetworkStatus : StandardResponse
        {
        }

        public class Ping : StandardResponse
        {
            public object Data { get; set; }
        }

        public class PostSchedulingGroup : StandardResponse
        {
        }

        public class PostSchedulingPrivate : StandardResponse
        {
        }

        public class PostServiceEstimates : StandardResponse
        {
        }

        public class PostServiceTicket : StandardResponse
        {
            /// <summary>
            /// WebRef is the only value this reply adds; C2BPostRental also returns a WebRef.
            /// </summary>
            public string WebRef { get; set; }
        }

        public class PrintCardReceipt : StandardResponse
        {
            /// <summary>
            /// The PDF comes back as one string named PdfStream. ContractPackingSlip and
            /// PrintReceipt use the same field name.
            /// </summary>
            public string PdfStream { get; set; }
        }

        /// <summary>
        /// Adds EmailSubject and EmailBody to the PdfStream that PrintCardReceipt also has.
        /// </summary>
        public class PrintReceipt : StandardResponse
        {
            public string PdfStream { get; set; }
            public string EmailSubject { get; set; }
            public string EmailBody { get; set; }
        }

        public class RefreshSession : StandardResponse
        {
            public string Token { get; set; }
        }

        /// <summary>
        /// The paging counters (StartOffset, RecordCount, RemainingRecords, TotalRecords) are
        /// longs, and the page's rows sit in Customers. Nothing here checks that the counters agree
        /// with each other or with Customers.Count.
        /// </summary>
        public class SearchCustomers : StandardResponse
        {
            public long StartOffset { get; set; }
            public long RecordCount { get; set; }
            public long RemainingRecords { get; set; }
            public long TotalRecords { get; set; }
            public IList<CustomerSearchRecord> Customers { get; set; }
        }

        /// <summary>
        /// Uses the same four paging counters as SearchCustomers, with SearchInventoryRecord rows
        /// in Records. The counters are not checked against Records.Count here.
        /// </summary>
        public class SearchInventory : StandardResponse
        {
            public long StartOffset { get; set; }
            public long RecordCount { get; set; }
            public long RemainingRecords { get; set; }
            public long TotalRecords { get; set; }
            public IList<SearchInventoryRecord> Records { get; set; }
        }

        /// <summary>
        /// IsAdmin and IsSuperAdmin are separate flags, and nothing here ties one to the other.
        /// UserDetails is null unless it is set.
        /// </summary>
        public class SignOn : StandardResponse
        {
            public string Token { get; set; }
            public bool IsAdmin { get; set; }
            public bool IsSuperAdmin { get; set; }
            public UserDetails UserDetails { get; set; }
        }

        /// <summary>
        /// Base of the reply types in this namespace. Status holds the server's status strings,
        /// SessionID, NewEndpoint, NewEndpointDomain and OAuthToken come back on each reply, and
        /// Login and GetJson are derived from the object itself.
        /// </summary>
        public class StandardResponse
        {
            /// <summary>
            /// Private, so it is reached only through GetJson. Each read calls this.ToJson() again,
            /// so the string reflects the object's state at that moment.
            /// </summary>
            private string Json
            {
                get { return this.ToJson(); }
            }

            public string GetJson()
            {
                return Json;
            }

            public StatusRequest Status { get; set; }
            public string SessionID { get; set; }
            public string NewEndpoint { get; set; }
            public string NewEndpointDomain { get; set; }
            public string OAuthToken { get; set; }

            /// <summary>
            /// True only when Status is set, Status.Login is non-empty, and its upper-cased form
            /// equals "TRUE". So "true", "True" and "TRUE" pass, while "1", "yes", an empty string
            /// or a missing Status all give false.
            /// </summary>
            public bool Login { get { return Status != null && !string.IsNullOrEmpty(Status.Login) && Status.Login.ToUpper() == "TRUE"; } }

            /// <summary>
            /// All four fields are strings, StatusCode and Login included, so numeric and boolean
            /// values arrive as text and are compared as text, as Login shows.
            /// </summary>
            public class StatusRequest
            {
                public string StatusCode { get; set; }
                public string Login { get; set; }
                public string ErrorCode { get; set; }
                public string ErrorMessage { get; set; }
            }
        }

        public class UpdateCC : StandardResponse
        {
            public string Topic { get; set; }
            /// <summary>
            /// ErrorDetails sits beside the inherited Status.ErrorMessage. Nothing here copies one
            /// into the other.
            /// </summary>
            public string ErrorDetails { get; set; }
        }

        public class UpdatePrice : StandardResponse
        {
        }

        public class PasswordResponse : StandardResponse
        {
            public string Response { get; set; }
        }

        /// <summary>
        /// The two screenshot lists are not created by a constructor, so both start null.
        /// BrandingObj does create an AppStoreSetup, so Branding.AppStoreSetup itself is not null
        /// on a fresh BrandingObj.
        /// </summary>
        public class AppStoreSetup
        {
            public string AppName { get; set; }
            public string ShortDesc { get; set; }
            public string LongDesc { get; set; }
            public string TestEmployee { get; set; }
            public string TestEmployeePass { get; set; }
            public string TestCustomer { get; set; }
            public string TestCustomerPass { get; set; }
            public List<IOSScreenShot> iOSScreenShots { get; set; }
            public List<AndroidScreenShot> AndroidScreenShots { get; set; }
        }

        public class IOSScreenShot
        {
            public string Path { get; set; }
        }

        public class AndroidScreenShot
        {
            public string Path { get; set; }
        }

        /// <summary>
        /// A key/value pair of strings, used in Environment.Settings.
        /// </summary>
        public class Setting
        {
            public string Key { get; set; }
            public string Value { get; set; }
        }

        public class MobileRegistration : StandardResponse
        {
        }

        public class MobileRegistrationConfirm : StandardResponse
        {
        }

        /// <summary>
        /// Color is held as a string. StartTime and EndTime bound the entry, nothing here checks
        /// that EndTime comes after StartTime, and Students is null on a new instance.
        /// </summary>
        public class Schedule
        {
            public bool IsAvailability { get; set; }
            public string Location { get; set; }
            public DateTime StartTime { get; set; }
            public DateTime EndTime { get; set; }
            public string Color { get; set; }
            public string Desc { get; set; }
            public string ApptDesc { get; set; }
            public List<StudentInfo> Students { get; set; }
        }

        public class StudentInfo
        {
            public string StudentName { get; set; }
            public string CustomerName { get; set; }
            /// <summary>
            /// CustomerNumber is a string here, unlike the int Acct and CustomerAcct fields on
            /// other records, so comparing them needs a conversion.
            /// </summary>
            public string CustomerNumber { get; set; }
            public string CustomerEmail { get; set; }
        }

        public class ScheduleByInstructor
        {
            /// <summary>
            /// Pairs one InstructorInfo with the Schedule entries that belong to it. Both start
            /// null.
            /// </summary>
            public InstructorInfo InstructorInfo { get; set; }
            public List<Schedule> InstructorSchedule { get; set; }
        }

        public class SubmitErrorLog : StandardResponse
        {
            /// <summary>
            /// Result is a long that defaults to 0 on a new instance.
            /// </summary>
            public long Result { get; set; }
        }
    }

    namespace RestResponseModels
    {
        /// <summary>
        /// Each result's ResultType names how the lookup matched, and DisplayDescription turns that
        /// into a short tag.
        /// </summary>
        public class InventoryLookup : StandardResponse
        {
            public IList<InventoryLookupObj> Results { get; set; }
        }

        public class PhysicalSpotCheck : StandardResponse
        {
            public List<PhysicalSpotCheckErrorItem> ErrorItems { get; set; }
            /// <summary>
            /// Sets ErrorItems to null explicitly, which is the value it would have anyway. Unlike
            /// the C2B replies above, a new instance has no list, so readers must check for null
            /// before enumerating.
            /// </summary>
            public PhysicalSpotCheck()
            {
                ErrorItems = null;
            }
        }

        public class InventoryLookupObj
        {
            public string ResultType { get; set; }
            public string Sku { get; set; }
            public string Serial { get; set; }
            public string Description { get; set; }
            public decimal ComputerQty { get; set; }
            public decimal AvailableQty { get; set; }

            public int Category { get; set; }
            public int SubCategory { get; set; }

            public long SadPk { get; set; }
            public long SkuPk { get; set; }
            /// <summary>
            /// SkuPk and SadPk are plain longs, but SasPk is nullable, and so is NicsPrice, so a
            /// result can lack either one.
            /// </summary>
            public long? SasPk { get; set; }
            public string InventoryType { get; set; }
            public decimal? NicsPrice { get; set; }
            public InventoryDetailBySerial SerialDetails { get; set; }

            public bool ADBookItem { get; set; }

            /// <summary>
            /// Starts from "&lt;Description&gt; (&lt;Sku&gt;)" and appends a three-letter tag
            /// chosen by ResultType, which is upper-cased first so case does not matter.
            /// Description "Strings", Sku "S1" and ResultType "barcode" give "Strings (S1) BAR",
            /// while any unlisted type adds " SKU". ToUpper is called on ResultType directly, so
            /// ResultType must be set.
            /// </summary>
            public string DisplayDescription
            {
                get
                {
                    var disp = Description + " (" + Sku + ")";

                    switch (this.ResultType.ToUpper())
                    {
                        case "BARCODE":
                            disp += " BAR";
                            break;
                        case "SERIAL":
                            disp += " SRL";
                            break;
                        case "NON-INVENTORY CATEGORY":
                            disp += " NIC";
                            break;
                        case "NON-INVENTORY SUBCATEGORY":
                            disp += " NIS";
                            break;
                        case "VENDOR ITEM NUMBER":
                            disp += " VIN";
                            break;
                        case "SERIAL STOCK #":
                            disp += " SS#";
                            break;
                        default:
                            disp += " SKU";
                            break;
                    }
                    return disp;
                }
            }
        }

        public class PhysicalSpotCheckErrorItem
        {
            public long? SkuPk { get; set; }
            public long? SasPk { get; set; }
            public string Sku { get; set; }
            public string Serial { get; set; }
            public int Quantity { get; set; }
            public string ErrorMessage { get; set; }

            /// <summary>
            /// Assigns each member the value the language would give it anyway (nulls and 0), so a
            /// new item has no key, text or quantity.
            /// </summary>
            public PhysicalSpotCheckErrorItem()
            {
                SkuPk = null;
                SasPk = null;
                Sku = null;
                Serial = null;
                Quantity = 0;
                ErrorMessage = null;
            }
        }

        /// <summary>
        /// Has the same fields as PhysicalSpotCheckErrorItem plus ExceptionInfo. Unlike that class,
        /// it derives from StandardResponse, so each error item also carries its own Status and
        /// session fields.
        /// </summary>
        public class StoreToStoreTransferErrorItem : StandardResponse
        {
            public long? SkuPk { get; set; }
            public long? SasPk { get; set; }
            public string Sku { get; set; }
            public string Serial { get; set; }
            public int Quantity { get; set; }
            public string ErrorMessage { get; set; }
            /// <summary>
            /// ExceptionInfo is the type from RestRequestModels, reused here inside a reply.
            /// </summary>
            public RestRequestModels.ExceptionInfo ExceptionInfo { get; set; }

            public StoreToStoreTransferErrorItem()
            {
                SkuPk = null;
                SasPk = null;
                Sku = null;
                Serial = null;
                Quantity = 0;
                ErrorMessage = null;
                ExceptionInfo = null;
            }
        }

        public class StoreToStoreTransfer : StandardResponse
        {
            public string RefNumber { get; set; }
            public List<StoreToStoreTransferErrorItem> ErrorItems { get; set; }
            /// <summary>
            /// RefNumber and ErrorItems both start null, so readers must check each one before use.
            /// </summary>
            public StoreToStoreTransfer()
            {
                RefNumber = null;
                ErrorItems = null;
            }
        }

        /// <summary>
        /// TransferInfo holds the Transfer header defined below, and LineItems holds the lines.
        /// Both start null.
        /// </summary>
        public class TransferDetails : StandardResponse
        {
            public List<TransferLineItem> LineItems { get; set; }
            public Transfer TransferInfo { get; set; }
            public TransferDetails()
            {
                TransferInfo = null;
                LineItems = null;
            }
        }

        public class OpenStoreToStoreTransfers : StandardResponse
        {
            public List<Transfer> Transfers { get; set; }
            /// <summary>
            /// Transfers starts null, so an empty reply cannot be told apart from a fresh instance
            /// without checking for null.
            /// </summary>
            public OpenStoreToStoreTransfers()
            {
                Transfers = null;
            }
        }

        public class ReceiveStoreToStoreTransfer : StandardResponse
        {
            /// <summary>
            /// Reuses StoreToStoreTransferErrorItem for refused lines, the same row type as
            /// StoreToStoreTransfer. ErrorItems starts null.
            /// </summary>
            public List<StoreToStoreTransferErrorItem> ErrorItems { get; set; }
            public ReceiveStoreToStoreTransfer()
            {
                ErrorItems = null;
            }
        }

        public class ScanForImportErrorItem
        {
            public long? SkuPk { get; set; }
            public long? SasPk { get; set; }
            public string Sku { get; set; }
            public string Serial { get; set; }
            public int Quantity { get; set; }
            public string ErrorMessage { get; set; }

            /// <summary>
            /// Sets language defaults only, like PhysicalSpotCheckErrorItem, whose shape this class
            /// repeats without ExceptionInfo.
            /// </summary>
            public ScanForImportErrorItem()
            {
                SkuPk = null;
                SasPk = null;
                Sku = null;
                Serial = null;
                Quantity = 0;
                ErrorMessage = null;
            }
        }

        public class ScanForImport : StandardResponse
        {
            public List<ScanForImportErrorItem> ErrorItems { get; set; }
            /// <summary>
            /// ErrorItems starts null here as well.
            /// </summary>
            public ScanForImport()
            {
                ErrorItems = null;
            }
        }

        /// <summary>
        /// From and To are full LocationInfo records, so LocationInfo.FullDisplayStr can label
        /// either end. IsRequest is a plain flag, and no rule here ties it to the other fields.
        /// </summary>
        public class Transfer
        {
            public string RefNumber { get; set; }
            public DateTime DateTime { get; set; }
            public LocationInfo From { get; set; }
            public LocationInfo To { get; set; }
            public bool IsRequest { get; set; }
        }
    }

    //GetPOSTotals Classes
    namespace RestResponseModels
    {
        /// <summary>
        /// One priced line of GetPOSTotals. The priced fields are floats, while PriceOverride is a
        /// nullable decimal, so comparing or combining them needs an explicit conversion. Nothing
        /// here computes Price from PriceEach and Discount.
        /// </summary>
        public class PosResponseItem
        {
            public float PriceEach { get; set; }
            public float Discount { get; set; }
            public float Price { get; set; }
            public bool Discountable { get; set; }
            public string ErrorMessage { get; set; }
            public long? SkuPk { get; set; }
            public long? SasPk { get; set; }
            public string Sku { get; set; }
            public string Serial { get; set; }
            public int? NicsCat { get; set; }
            public int? NicsSub { get; set; }
            public decimal? PriceOverride { get; set; }
        }

        /// <summary>
        /// SubTotal, TaxTotal and Total are held as sent. Nothing here checks that Total equals
        /// SubTotal plus TaxTotal, or that it matches the items.
        /// </summary>
        public class GetPOSTotals : StandardResponse
        {
            public float SubTotal { get; set; }
            public float TaxTotal { get; set; }
            public float Total { get; set; }
            public List<PosResponseItem> Items { get; set; }
        }
    }

    //SubmitPOSTransaction Classes
    namespace RestResponseModels
    {
        public class ScanErrorItem : StandardResponse
        {
            public string ErrorMessage { get; set; }
            /// <summary>
            /// Sets ErrorMessage to null, its default. Sku and Serial are not touched, so they also
            /// start null.
            /// </summary>
            public ScanErrorItem()
            {
                ErrorMessage = null;
            }
            /// <summary>
            /// The refused item, by SKU or by serial.
            /// </summary>
            public string Sku { get; set; }
            public string Serial { get; set; }
        }

        /// <summary>
        /// RefNumber and ErrorItems come back together. ScanErrorItem is also used by
        /// TransferInventoryOut and BarcodeLabels.
        /// </summary>
        public class SubmitPOSTransaction : StandardResponse
        {
            public string RefNumber { get; set; }
            public List<ScanErrorItem> ErrorItems { get; set; }
        }
    }

    //UpdateAch Classes
    namespace RestResponseModels
    {
        /// <summary>
        /// Has no members of its own; the outcome is read only from the inherited Status block.
        /// </summary>
        public class UpdateAch : StandardResponse
        {
        }
    }

    //GetApiVersion Classes
    namespace RestResponseModels
    {
        public class GetApiVersion : StandardResponse
        {
            /// <summary>
            /// Version is held as a string, so any ordering of versions must parse it first.
            /// </summary>
            public string Version { get; set; }
        }
    }

    //SearchVendors Classes
    namespace RestResponseModels
    {
        public class SearchVendors : StandardResponse
        {
            /// <summary>
            /// Vendors uses VendorInfo, which itself derives from StandardResponse, so each vendor
            /// row also has its own Status and session fields.
            /// </summary>
            public List<VendorInfo> Vendors { get; set; }
        }
    }

    //TransferInventoryOut Classes
    namespace RestResponseModels
    {
        public class TransferInventoryOut : StandardResponse
        {
            public string RefNumber { get; set; }
            public List<ScanErrorItem> ErrorItems { get; set; }
            /// <summary>
            /// RefNumber and ErrorItems start null. ErrorItems uses the same ScanErrorItem rows as
            /// SubmitPOSTransaction.
            /// </summary>
            public TransferInventoryOut()
            {
                RefNumber = null;
                ErrorItems = null;
            }
        }
    }

    //TransferReasons Classes
    namespace RestResponseModels
    {
        public class TransferReasons : StandardResponse
        {
            public List<TransferReason> Reasons { get; set; }
            /// <summary>
            /// Reasons starts null, so readers must check for null before listing reasons.
            /// </summary>
            public TransferReasons()
            {
                Reasons = null;
            }
        }
    }

    //------------------------------------------------
    //Common GenericObjects
    //------------------------------------------------
    namespace RestResponseModels
    {
        public class VendorInfo : StandardResponse
        {
            /// <summary>
            /// Acct is a string here, whereas account numbers on the customer records in this
            /// namespace are ints.
            /// </summary>
            public string Acct { get; set; }
            public string Name { get; set; }
        }
    }

    //------------------------------------------------
    //InventoryImageList Objects
    //------------------------------------------------
    namespace RestResponseModels
    {
        public class InventoryImage : StandardResponse
        {
            /// <summary>
            /// Holds the same ImageInfo rows as GetImage, but as an IList that no constructor
            /// creates, so it starts null.
            /// </summary>
            public IList<ImageInfo> Images { get; set; }
        }
    }

    namespace RestResponseModels
    {
        public class SearchContactManagement : StandardResponse
        {
            public IList<ContactManagementRecord> ContactManagementRecords { get; set; }
        }

        /// <summary>
        /// One contact-management entry. ColorValue is an int, and Attributes reuses
        /// AttributeValuePair from RestRequestModels. ClosedDate and TopicId are nullable, so an
        /// open record or one with no topic keeps null.
        /// </summary>
        public class ContactManagementRecord
        {
            public string Ref { get; set; }
            public DateTime DateTime { get; set; }
            public string Contact { get; set; }
            public int CusAcct { get; set; }
            public long ActionId { get; set; }
            public string Status { get; set; }
            public DateTime ActionDate { get; set; }
            public bool PopUp { get; set; }
            public long? TopicId { get; set; }
            public string Topic { get; set; }
            public bool Closed { get; set; }
            public DateTime? ClosedDate { get; set; }
            public int ColorValue { get; set; }
            public string Lanid { get; set; }
            public bool FormattedNotes { get; set; }
            public string Note1 { get; set; }
            public string Note2 { get; set; }
            public string Note3 { get; set; }
            public List<RestRequestModels.AttributeValuePair> Attributes { get; set; }

            /// <summary>
            /// Despite the name, returns only the short date of the record's DateTime property, in
            /// the current culture's pattern, and drops the time of day. Inside this class,
            /// DateTime.ToShortDateString() calls the property named DateTime.
            /// </summary>
            public string UpdatedDateTime
            {
                get
                {
                    var val = "";
                    val += DateTime.ToShortDateString();
                    return val;
                }
            }

            /// <summary>
            /// Uses ActionDate, not DateTime. A default ActionDate still prints, as the culture's
            /// form of the minimum date.
            /// </summary>
            public string UpdatedDate
            {
                get
                {
                    var val = "";
                    val += ActionDate.ToShortDateString();
                    return val;
                }
            }
        }

        public class DashboardReport : StandardResponse
        {
            public List<DashboardReportItem> ReportItems { get; set; }
            /// <summary>
            /// ReportItems starts null, so readers must check it before drawing the items.
            /// </summary>
            public DashboardReport()
            {
                ReportItems = null;
            }
        }

        /// <summary>
        /// Color is an int here. DashboardReportItemWithColor carries the same data with a
        /// Xamarin.Forms.Color instead.
        /// </summary>
        public class DashboardReportItem : StandardResponse
        {
            public string Description { get; set; }
            public int Color { get; set; }
            public double Total { get; set; }
            public double Percentage { get; set; }
        }

        public class DashboardReportReportPref : StandardResponse
        {
            public long Key { get; set; }
            public string Name { get; set; }
            public DateTime StartDate { get; set; }
            public DateTime EndDate { get; set; }
            /// <summary>
            /// Sets only Name, to null, which is its default anyway. Key, StartDate and EndDate
            /// keep their language defaults.
            /// </summary>
            public DashboardReportReportPref()
            {
                Name = null;
            }
        }

        public class DashboardReportType : StandardResponse
        {
            public long Key { get; set; }
            public string Name { get; set; }
            public List<DashboardReportReportPref> ReportPrefs { get; set; }
            /// <summary>
            /// Name and ReportPrefs start null. Each report type holds its own list of saved
            /// preferences.
            /// </summary>
            public DashboardReportType()
            {
                Name = null;
                ReportPrefs = null;
            }
        }

        public class DashboardReportTypes : StandardResponse
        {
            public List<DashboardReportType> ReportTypes { get; set; }
            /// <summary>
            /// ReportTypes starts null. Each DashboardReportType holds its own ReportPrefs.
            /// </summary>
            public DashboardReportTypes()
            {
                ReportTypes = null;
            }
        }

        public class ListCustomerPOs : StandardResponse
        {
            public IList<CustomerPO> POs { get; set; }
        }

        /// <summary>
        /// IsExpired is a stored flag beside ExpirationDate and is not computed from it, so the two
        /// can disagree. The five decimal amounts are independent, and no sum of them is checked
        /// here.
        /// </summary>
        public class CustomerPO
        {
            public string PoNumber { get; set; }
            public string Description { get; set; }
            public decimal Total { get; set; }
            public decimal AmountUsed { get; set; }
            public DateTime? ExpirationDate { get; set; }
            public bool IsExpired { get; set; }
            public string Contact { get; set; }
            public decimal OrderAmount { get; set; }
            public decimal PendingAmount { get; set; }
            public decimal AdjustedAmount { get; set; }
            public string Notes { get; set; }
        }

        public class CategoryListingResponse : StandardResponse
        {
            public IList<CategoryInfo> CategoryListing { get; set; }

            /// <summary>
            /// Nested, so code outside names it CategoryListingResponse.CategoryInfo. Each category
            /// carries its own list of SubCategoryInfo.
            /// </summary>
            public class CategoryInfo
            {
                public int CategoryNumber { get; set; }
                public string CategoryType { get; set; }
                public string Description { get; set; }
                public bool Active { get; set; }
                public List<SubCategoryInfo> SubCategoryListing { get; set; }
                public string PaymentCategoryType { get; set; }

                /// <summary>
                /// Maps the one-letter PaymentCategoryType to a label, case-sensitively, so "S"
                /// gives "Regular Payment" and "H" gives "ACH Payment". Lower-case letters, other
                /// codes and null all fall to the default empty string, because a switch on a null
                /// string takes the default branch.
                /// </summary>
                public string TypeStr
                {
                    get
                    {
                        switch (PaymentCategoryType)
                        {
                            case "S":
                                return "Regular Payment";
                            case "E":
                                return "Gift Card Payment";
                            case "B":
                                return "Paid By Check";
                            case "L":
                                return "Loyalty Points Payment";
                            case "H":
                                return "ACH Payment";
                            case "F":
                                return "SNAP Payment";
                            case "X":
                                return "Foreign Currency";
                            default:
                                return "";
                        }
                    }
                }

                /// <summary>
                /// AllowedOnMobile is nullable, so "not stated" can be told apart from false.
                /// </summary>
                public bool? AllowedOnMobile { get; set; }
            }

            public class SubCategoryInfo
            {
                public int SubNumber { get; set; }
                public string Description { get; set; }
                public bool Active { get; set; }
                public decimal Price { get; set; }
                /// <summary>
                /// SkuAttributes and SerialAttributes use the same SubCategoryAttributeInfo type.
                /// Neither list is created here.
                /// </summary>
                public List<SubCategoryAttributeInfo> SkuAttributes { get; set; }
                public List<SubCategoryAttributeInfo> SerialAttributes { get; set; }
            }

            public class SubCategoryAttributeInfo
            {
                public string AttributeName { get; set; }
                /// <summary>
                /// Priority is carried as sent. Nothing here sorts the attribute lists by it.
                /// </summary>
                public int Priority { get; set; }
            }
        }

        /// <summary>
        /// A contract record that keeps the server's Rnt_ field names as they stand, followed by
        /// display fields and nested records for inventory, card, calculated values and payments.
        /// </summary>
        public class ContractInfo : StandardResponse
        {
            public decimal Rnt_afee { get; set; }
            public bool Rnt_alatedbt { get; set; }
            public decimal Rnt_amtfin { get; set; }
            public decimal Rnt_aofinchg { get; set; }
            public bool Rnt_apaydbt { get; set; }
            public string Rnt_apaytyp { get; set; }
            public short Rnt_atcode { get; set; }
            /// <summary>
            /// The DateTime fields in this class are not nullable, so an unset one reads as
            /// default(DateTime), not null.
            /// </summary>
            public DateTime Rnt_autopayhold { get; set; }
            public decimal Rnt_avgbal { get; set; }
            public decimal Rnt_balance { get; set; }
            public short Rnt_billdays { get; set; }
            public DateTime Rnt_cdate { get; set; }
            public string Rnt_colagency { get; set; }
            public decimal Rnt_colamt { get; set; }
            public DateTime Rnt_coupdate { get; set; }
            public decimal Rnt_cramt { get; set; }
            public short Rnt_crmo { get; set; }
            public decimal Rnt_currafee { get; set; }
            public decimal Rnt_currbal { get; set; }
            public decimal Rnt_currfc { get; set; }
            public decimal Rnt_currfeetax1 { get; set; }
            public decimal Rnt_currfeetax2 { get; set; }
            public decimal Rnt_currlte { get; set; }
            public decimal Rnt_currma { get; set; }
            public decimal Rnt_curroth { get; set; }
            public decimal Rnt_currprn { get; set; }
            public decimal Rnt_currtax1 { get; set; }
            public decimal Rnt_currtax2 { get; set; }
            public short Rnt_dayslate { get; set; }
            public short Rnt_daystlst { get; set; }
            public string Rnt_deprcode { get; set; }
            public decimal Rnt_discount { get; set; }
            public decimal Rnt_downpay { get; set; }
            public string Rnt_dunn { get; set; }
            public DateTime Rnt_edate { get; set; }
            public DateTime Rnt_fdate { get; set; }
            public decimal Rnt_fee { get; set; }
            public decimal Rnt_finalpay { get; set; }
            public decimal Rnt_finchg { get; set; }
            public short Rnt_freemos { get; set; }
            public DateTime Rnt_intdate { get; set; }
            public decimal Rnt_intrate { get; set; }
            public bool Rnt_irregular { get; set; }
            public short Rnt_itcode { get; set; }
            public decimal Rnt_lastpaid { get; set; }
            public decimal Rnt_latefee { get; set; }
            public decimal Rnt_lateowed { get; set; }
            public DateTime Rnt_ldate { get; set; }
            public short Rnt_ltcode { get; set; }
            public decimal Rnt_monma { get; set; }
            public bool Rnt_mopayreq { get; set; }
            public short Rnt_mtcode { get; set; }
            public DateTime Rnt_ndate { get; set; }
            public decimal Rnt_nextpayamt { get; set; }
            public short Rnt_nextpaynum { get; set; }
            public DateTime Rnt_notedate { get; set; }
            public string Rnt_notes { get; set; }
            public string Rnt_exchnotes { get; set; }
            public decimal Rnt_otherowed { get; set; }
            public short Rnt_payfreq { get; set; }
            public short Rnt_latefreq { get; set; }
            public short Rnt_payfreqtype { get; set; }
            public decimal Rnt_payment { get; set; }
            public short Rnt_paystrm { get; set; }
            public long Rnt_pk { get; set; }
            public decimal Rnt_prevamt { get; set; }
            public short Rnt_prevmo { get; set; }
            public decimal Rnt_price { get; set; }
            public DateTime Rnt_rdate { get; set; }
            public DateTime Rnt_sdate { get; set; }
            public string Rnt_student { get; set; }
            public int Rnt_sub { get; set; }
            public decimal Rnt_tax { get; set; }
            public decimal Rnt_taxrate1 { get; set; }
            public decimal Rnt_taxrate2 { get; set; }
            public decimal Rnt_taxrateorig1 { get; set; }
            public decimal Rnt_taxrateorig2 { get; set; }
            public short Rnt_tcode { get; set; }
            public short Rnt_term { get; set; }
            public decimal Rnt_tmaint { get; set; }
            public decimal Rnt_tradein { get; set; }
            public string Rnt_typer { get; set; }
            public DateTime Rnt_timestamp { get; set; }
            public int Acct { get; set; }
            public string TaxLocation { get; set; }
            public string DefaultDesc { get; set; }
            public string PayoffDesc { get; set; }
            public string School { get; set; }
            public string District { get; set; }
            public string Ref { get; set; }
            public bool AutoPayDeclined { get; set; }
            public List<ContractInventoryInfo> Inventory { get; set; }
            /// <summary>
            /// CardInfo resolves to the top-level CcInfo (int TokenPk, with a Primary flag),
            /// because GetCustomerTokens.CcInfo is nested in another class and is not in scope
            /// here.
            /// </summary>
            public CcInfo CardInfo { get; set; }
            public ContractCalculatedFields ContractCalculatedFields { get; set; }
            public List<PaymentGeneric> Payments { get; set; }
            public string Rnt_scheduledreturnoption { get; set; }
            public string Rnt_scheduledreturnnotes { get; set; }
            public string Rnt_scheduledreturnstatus { get; set; }
            public DateTime Rnt_scheduledreturndate { get; set; }
        }

        public class ContractInventoryInfo : StandardResponse
        {
            public DateTime BeginDate { get; set; }
            public int Cat { get; set; }
            public decimal? Cost { get; set; }
            public string Description { get; set; }
            public decimal Discount { get; set; }
            public string Dunn { get; set; }
            public DateTime EndDate { get; set; }
            public string InvType { get; set; }
            public string Notes { get; set; }
            public decimal OurPrice { get; set; }
            public decimal Qty { get; set; }
            public string ReceiptNotes { get; set; }
            public string Serial { get; set; }
            public int Sub { get; set; }
            public decimal Total { get; set; }
            public string Sku { get; set; }
            public string Mfg { get; set; }

            /// <summary>
            /// Builds Sku followed by the serial in parentheses with no space, adding each part
            /// only when Utils.IsEmpty reports it as non-empty. Sku "S1" with Serial "123" gives
            /// "S1(123)", Sku alone gives "S1", Serial alone gives "(123)", and neither gives an
            /// empty string.
            /// </summary>
            public string SkuSerial
            {
                get
                {
                    var val = "";
                    if (!Utils.IsEmpty(Sku))
                    {
                        val += Sku;
                    }
                    if (!Utils.IsEmpty(Serial))
                    {
                        val += "(" + Serial + ")";
                    }

                    return val;
                }
            }
        }

        /// <summary>
        /// A plain card record for contracts. It lacks the expiry parsing and display helpers of
        /// GetCustomerTokens.CcInfo, so Expiration stays a raw string here, and TokenPk is an int
        /// rather than a long.
        /// </summary>
        public class CcInfo : StandardResponse
        {
            public string TokenStr { get; set; }
            public string CardType { get; set; }
            public string LastFour { get; set; }
            public string Expiration { get; set; }
            public string ReasonOnFile { get; set; }
            public int TokenPk { get; set; }
            public bool Primary { get; set; }
        }

        /// <summary>
        /// Holds values the server has already computed, as given. RentDueInfo and PayoffInfo are
        /// label/value rows that carry a Position, and nothing here recomputes or reorders them.
        /// </summary>
        public class ContractCalculatedFields : StandardResponse
        {
            public int Terms { get; set; }
            public int PayStream { get; set; }
            public decimal FinalPay { get; set; }
            public decimal AmountDue { get; set; }
            public decimal Payoff { get; set; }
            public decimal DiscountedPayoff { get; set; }
            public decimal RebateFc { get; set; }
            public decimal TotalLate { get; set; }
            public decimal PaymentsLate { get; set; }
            public int PaymentsAhead { get; set; }
            public decimal TotalMaintOwed { get; set; }
            public decimal CurrentPlusNext { get; set; }
            public DateTime PayoffDate { get; set; }
            public decimal CreditAmount { get; set; }
            public decimal PrinLessTax { get; set; }
            public decimal MaintLessTax { get; set; }
            public decimal AFeeLessTax { get; set; }
            public decimal PaymentTax { get; set; }
            public List<ContractValuesObject> RentDueInfo { get; set; }
            public List<ContractValuesObject> PayoffInfo { get; set; }
            public string Notice { get; set; }
            public string Notice2 { get; set; }
        }

        public class ContractFullDetails : StandardResponse
        {
            public List<ContractInfo> Contracts { get; set; }
        }

        public class C2BAccessoryListing : StandardResponse
        {
            public List<C2BAccessoryGeneric> Accessories { get; set; }
            public List<C2BAccessoryGeneric> DeliveryOptions { get; set; }
            public List<C2BAccessoryGeneric> MaintenanceOptions { get; set; }

            /// <summary>
            /// Creates all three option lists empty, matching the list members of
            /// C2BInstrumentDetailGeneric.
            /// </summary>
            public C2BAccessoryListing()
            {
                Accessories = new List<C2BAccessoryGeneric>();
                DeliveryOptions = new List<C2BAccessoryGeneric>();
                MaintenanceOptions = new List<C2BAccessoryGeneric>();
            }
        }

        public class PaymentGeneric : StandardResponse
        {
            public DateTime Date { get; set; }
            /// <summary>
            /// Amount is a double here, while ContractInfo's money fields are decimals.
            /// </summary>
            public double Amount { get; set; }
            public string Ref { get; set; }
        }

        /// <summary>
        /// Position gives a row's place, but the list is not sorted by it here, so a reader that
        /// needs the order must sort on Position. Value is a double.
        /// </summary>
        public class ContractValuesObject : StandardResponse
        {
            public int Position { get; set; }
            public string Display { get; set; }
            public double Value { get; set; }
        }

        /// <summary>
        /// Has no members of its own; only the inherited fields carry data.
        /// </summary>
        public class Scanner : StandardResponse
        {
        }

        public class GetLocalEndpoint : StandardResponse
        {
            public bool IsStaging { get; set; }
            public bool HasLocalEndpoint { get; set; }
            public string LocalEndpoint { get; set; }
            public string IpAddress { get; set; }
            /// <summary>
            /// NewOAuthToken sits beside the inherited OAuthToken, and nothing here copies one into
            /// the other.
            /// </summary>
            public string NewOAuthToken { get; set; }
        }

        public class MobileLayoutResponse : StandardResponse
        {
            /// <summary>
            /// Uses the same aliased MobileLayout type as C2BGetInstrumentDetail.
            /// </summary>
            public ModelResponses.MobileLayout MobileLayout { get; set; }
        }

        public class LocatorListingResponse : StandardResponse
        {
            public List<LocatorInfo> LocatorListing { get; set; }
        }

        /// <summary>
        /// A locator row tied to a StLoc code. SingleItem is a plain flag with no rule here.
        /// </summary>
        public class LocatorInfo
        {
            public string Locator { get; set; }
            public string StLoc { get; set; }
            public string Type { get; set; }
            public string Notes { get; set; }
            public bool SingleItem { get; set; }
        }

        public class DatabaseInfo : StandardResponse
        {
            public string ServerName { get; set; }
            public string Name { get; set; }
            public string User { get; set; }
            public decimal Size { get; set; }
            public string CompatibilityLevel { get; set; }
        }

        public class DeliveryTickets : StandardResponse
        {
            public List<DeliveryTicket> Tickets { get; set; }
        }

        /// <summary>
        /// Combines server fields with view helpers: display strings, button colors and two
        /// ICommand slots.
        /// </summary>
        public class DeliveryTicket
        {
            public string RefNumber { get; set; }
            public DateTime Date { get; set; }
            public int AccountNumber { get; set; }
            public string Name { get; set; }
            public string Address { get; set; }
            public string Address2 { get; set; }
            public string City { get; set; }
            public string State { get; set; }
            public string ZipCode { get; set; }
            public string Student { get; set; }
            public string Contact { get; set; }
            public bool Delivered { get; set; }
            public string District { get; set; }
            public string School { get; set; }
            public string DeliveryEmployee { get; set; }
            public string TimeFrame { get; set; }
            public DateTime CreatedDate { get; set; }
            public string TicketType { get; set; }
            public bool HasImages { get; set; }
            public bool HasSignature { get; set; }
            public string Base64Signature { get; set; }
            /// <summary>
            /// Images uses Base64Image rows, and ImagesToDel is a list of strings. Neither is
            /// created here.
            /// </summary>
            public List<Base64Image> Images { get; set; }
            public List<string> ImagesToDel { get; set; }

            /// <summary>
            /// Puts RefNumber first and the type in parentheses, so "R1" and "T" give "R1 (T)".
            /// </summary>
            public string RefTicketType
            {
                get { return RefNumber + " (" + TicketType + ")"; }
            }

            /// <summary>
            /// Puts the account number, a space, then the name, so 42 and "N" give "42 N".
            /// </summary>
            public string CusInfo
            {
                get { return string.Format("{0} {1}", AccountNumber, Name); }
            }

            /// <summary>
            /// Follows the same two- or three-line rule as CustomerSearchRecord.FullAddress, using
            /// Address, Address2, City, State and ZipCode.
            /// </summary>
            public string FullAddress
            {
                get
                {
                    if (string.IsNullOrEmpty(Address2))
                    {
                        return string.Format("{0}\n{1},{2},{3}", Address, City, State, ZipCode);
                    }

                    return string.Format("{0}\n{1}\n{2},{3},{4}", Address, Address2, City, State, ZipCode);
                }
            }

            /// <summary>
            /// Black when a signature is held and white otherwise; ImagesBtnColor does the same
            /// with HasImages. Both follow the stored flags, not Base64Signature or Images, so the
            /// flags must be updated whenever a signature or image is added.
            /// </summary>
            public Xamarin.Forms.Color SignatureBtnColor
            {
                get { return HasSignature ? Xamarin.Forms.Color.Black : Xamarin.Forms.Color.White; }
            }

            public Xamarin.Forms.Color ImagesBtnColor
            {
                get { return HasImages ? Xamarin.Forms.Color.Black : Xamarin.Forms.Color.White; }
            }

            /// <summary>
            /// No command is assigned here. Whatever shows the ticket must set OpenCamera and
            /// OpenSignaturePad, or bindings to them get null.
            /// </summary>
            public ICommand OpenCamera { get; set; }
            public ICommand OpenSignaturePad { get; set; }
        }

        public class EmployeesResponse : StandardResponse
        {
            public List<EmployeeInfo> Employees { get; set; }
        }

        public class EmployeeInfo
        {
            public string LanId { get; set; }
            public string Name { get; set; }

            /// <summary>
            /// Puts Name first and LanId in parentheses, so "N" and "L1" give "N (L1)".
            /// </summary>
            public string NameLanIdCombo
            {
                get { return Name + " (" + LanId + ")"; }
            }
        }

        public class ManufacturersResponse : StandardResponse
        {
            public IList<ManufacturerInfo> Manufacturers { get; set; }

            /// <summary>
            /// Nested, so code outside names it ManufacturersResponse.ManufacturerInfo. WebId is an
            /// int, while Id is a long.
            /// </summary>
            public class ManufacturerInfo
            {
                public long Id { get; set; }
                public string Manufacturer { get; set; }
                public string WebName { get; set; }
                public int WebId { get; set; }
            }
        }

        /// <summary>
        /// All five prices are nullable decimals, so a price that was not returned stays null
        /// instead of reading as zero.
        /// </summary>
        public class InventoryAutoPrice : StandardResponse
        {
            public IList<AutoPriceRecord> AutoPriceRecords { get; set; }
            public decimal? MinimumPrice { get; set; }
            public decimal? PriceA { get; set; }
            public decimal? PriceB { get; set; }
            public decimal? PriceC { get; set; }
            public decimal? OurPrice { get; set; }
        }

        /// <summary>
        /// Category, SubCategory and Vendor are nullable, so a record that does not filter on one
        /// of them can be told apart from one that filters on 0.
        /// </summary>
        public class AutoPriceRecord
        {
            public long Id { get; set; }
            public string Description { get; set; }
            public int? Category { get; set; }
            public string CategoryDescription { get; set; }
            public int? SubCategory { get; set; }
            public string SubCategoryDescription { get; set; }
            public int? Vendor { get; set; }
            public string VendorName { get; set; }
        }

        public class CustomerInfoRequest : StandardResponse
        {
            public CustomerSearchRecord Customer { get; set; }
            /// <summary>
            /// Customer starts null, and it reuses the CustomerSearchRecord row type.
            /// </summary>
            public CustomerInfoRequest()
            {
                Customer = null;
            }
        }

        public class GetTaxAuthorities : StandardResponse
        {
            public List<TaxAuthorityInfo> TaxAuthorities { get; set; }
            /// <summary>
            /// TaxAuthorities starts null, so readers must check it before listing.
            /// </summary>
            public GetTaxAuthorities()
            {
                TaxAuthorities = null;
            }
        }

        public class ContractPackingSlip : StandardResponse
        {
            public string PdfStream { get; set; }
        }

        /// <summary>
        /// Has no members of its own; the outcome is read only from the inherited Status block.
        /// </summary>
        public class CancelTempContract : StandardResponse
        {
        }

        public class ContractStatusListing : StandardResponse
        {
            public List<ContractStatusInfo> ContractStatuses { get; set; }
        }

        /// <summary>
        /// WebDescription sits beside Description as a second text, and nothing here chooses
        /// between the two.
        /// </summary>
        public class ContractStatusInfo
        {
            public long Id { get; set; }
            public string Description { get; set; }
            public string WebDescription { get; set; }
        }

        public class C2BToggleContractLock : StandardResponse
        {
        }

        public class LookupMobileEmail : StandardResponse
        {
            public List<LookupEmailResponseObj> LookupResponses { get; set; }
        }

        /// <summary>
        /// Has the same fields as DashboardReportItem except Color, which is a Xamarin.Forms.Color
        /// here instead of an int. Converting between the two is left to callers.
        /// </summary>
        public class DashboardReportItemWithColor : StandardResponse
        {
            public string Description { get; set; }
            public Xamarin.Forms.Color Color { get; set; }
            public double Total { get; set; }
            public double Percentage { get; set; }
        }

        public class LookupMobileCode : StandardResponse
        {
            public string StoreName { get; set; }
            public string ApiKey { get; set; }
        }

        public class ServiceStatus : StandardResponse
        {
            /// <summary>
            /// Names ZendaDex.Core.Models.ServiceStatus in full, because inside this class the bare
            /// name ServiceStatus means this reply class itself.
            /// </summary>
            public List<ZendaDex.Core.Models.ServiceStatus> Statuses { get; set; }
        }

        public class ServiceTicketFullDetails : StandardResponse
        {
            public List<TicketInfo> Tickets { get; set; }
        }

        public class ServiceTimer : StandardResponse
        {
            /// <summary>
            /// TotalTime is nullable, so a missing total stays null instead of reading as zero.
            /// </summary>
            public decimal? TotalTime { get; set; }
        }

        public class FileAttachment : StandardResponse
        {
        }

        public class GetWorkstations : StandardResponse
        {
            public List<WorkstationInfo> Workstations { get; set; }
            /// <summary>
            /// Workstations starts null, so readers must check it before listing.
            /// </summary>
            public GetWorkstations()
            {
                Workstations = null;
            }
        }

        public class WorkstationInfo
        {
            public int UserNumber { get; set; }
            public string Description { get; set; }
            public string Location { get; set; }
            /// <summary>
            /// UserNumber is an int. IsListening is a plain flag with no rule here.
            /// </summary>
            public bool IsListening { get; set; }
        }

        public class ReportingOptions : StandardResponse
        {
            public List<ApiReportObject> Reports { get; set; }
        }

        /// <summary>
        /// Each report pairs a long id with its own ReportPref list. Nothing here creates that
        /// list.
        /// </summary>
        public class ApiReportObject
        {
            public string ReportName { get; set; }
            public long ReportId { get; set; }
            public List<ReportPref> Prefs { get; set; }
        }

        public class ReportPref
        {
            public long PrefId { get; set; }
            public string Name { get; set; }
        }

        public class GetSchoolList : StandardResponse
        {
            public List<SchoolGeneric> Schools { get; set; }

            /// <summary>
            /// Schools starts as an empty list of SchoolGeneric rows.
            /// </summary>
            public GetSchoolList()
            {
                Schools = new List<SchoolGeneric>();
            }
        }

        public class AddSignature : StandardResponse
        {
        }

        public class Reporting : StandardResponse
        {
        }

        public class GetSchoolDistrictList : StandardResponse
        {
            public List<SchoolDistrictGeneric> Districts { get; set; }

            /// <summary>
            /// Districts starts as an empty list of SchoolDistrictGeneric rows.
            /// </summary>
            public GetSchoolDistrictList()
            {
                Districts = new List<SchoolDistrictGeneric>();
            }
        }

        /// <summary>
        /// Options and Statuses share the ContractScheduledReturnOption id/description type.
        /// AfterMobileReturnStatus is a single option of the same type, and it is null unless set.
        /// </summary>
        public class ContractScheduledReturnOptions : StandardResponse
        {
            public List<ContractScheduledReturnOption> Options { get; set; }
            public List<ContractScheduledReturnOption> Statuses { get; set; }
            public ContractScheduledReturnOption AfterMobileReturnStatus { get; set; }
        }

        public class ContractScheduledReturnOption
        {
            public long Id { get; set; }
            public string Description { get; set; }
        }

        public class GetContractScheduledReturns : StandardResponse
        {
            public List<ContractScheduledReturnInfo> Contracts { get; set; }
        }

        public class ContractScheduledReturnInfo
        {
            public int Acct { get; set; }
            public int Sub { get; set; }
            public string Name { get; set; }
            public string Address { get; set; }
            public string Address2 { get; set; }
            public string City { get; set; }
            public string Student { get; set; }
            public string School { get; set; }
            public string District { get; set; }
            public string Item { get; set; }
            public string Employee { get; set; }
            /// <summary>
            /// ReturnedDate is a nullable date, while Returned is a separate flag. Nothing here
            /// keeps the two in step.
            /// </summary>
            public DateTime? ReturnedDate { get; set; }
            public DateTime? ScheduledReturnDate { get; set; }
            public string StockNumber { get; set; }
            public string Serial { get; set; }
            public string ReturnOption { get; set; }
            public string ScheduledReturnedRef { get; set; }
            public string Status { get; set; }
            public DateTime? AutoPayHoldDate { get; set; }
            public bool MobileReturnedStatus { get; set; }
            public bool Returned { get; set; }

            /// <summary>
            /// Formats "&lt;Acct&gt;-&lt;Sub&gt; &lt;Name&gt;", so Acct 1001, Sub 2 and Name "N"
            /// give "1001-2 N".
            /// </summary>
            public string AcctName
            {
                get { return string.Format("{0}-{1} {2}", Acct, Sub, Name); }
            }

            /// <summary>
            /// A single line with spaces between the parts and no state or zip. It is "A1 C"
            /// without Address2, and "A1 A2 C" with it.
            /// </summary>
            public string FullAddress
            {
                get
                {
                    if (string.IsNullOrEmpty(Address2))
                    {
                        return string.Format("{0} {1}", Address, City);
                    }

                    return string.Format("{0} {1} {2}", Address, Address2, City);
                }
            }
        }

        public class PostContractScheduledReturns : StandardResponse
        {
            public string Ref { get; set; }
        }

        public class PutContractScheduledReturns : StandardResponse
        {
        }

        public class InfoResponse : StandardResponse
        {
            public string Info { get; set; }
        }

        public class MatchCustomer : StandardResponse
        {
            public List<CustomerSearchRecord> PossibleMatches { get; set; }
        }

        /// <summary>
        /// A loaned item. Quantity and Price are decimals, and IsReturned is a stored flag.
        /// </summary>
        public class LoanerItem
        {
            public long Id { get; set; }
            public DateTime Date { get; set; }
            public string RefNumber { get; set; }
            public decimal Quantity { get; set; }
            public string Item { get; set; }
            public string Description { get; set; }
            public decimal Price { get; set; }
            public bool IsReturned { get; set; }

            /// <summary>
            /// Puts Item first and the description in parentheses, adding each part only when
            /// IsEmpty reports it as non-empty: "L1" and "Case" give "L1 (Case)", and a description
            /// alone gives " (Case)" with a leading space. IsEmpty is an extension call, so it runs
            /// even when the string is null.
            /// </summary>
            public string ItemDescription
            {
                get
                {
                    var val = "";
                    if (!Item.IsEmpty())
                    {
                        val += Item;
                    }
                    if (!Description.IsEmpty())
                    {
                        val += " (" + Description + ")";
                    }

                    return val;
                }
            }

            /// <summary>
            /// Removes the time with Date.Date, then prints the culture's short date, so a default
            /// Date prints as the minimum date.
            /// </summary>
            public string DateOnly
            {
                get { return Date.Date.ToShortDateString(); }
            }

            /// <summary>
            /// Sets the language defaults explicitly. Id is not listed, and it keeps 0 as well.
            /// </summary>
            public LoanerItem()
            {
                Date = default(DateTime);
                RefNumber = null;
                Quantity = 0;
                Item = null;
                Description = null;
                Price = 0;
                IsReturned = false;
            }
        }

        public class ReturnLoaners : StandardResponse
        {
            public List<LoanerItem> Items { get; set; }
            /// <summary>
            /// Items starts null, so readers must check it before listing the loaners.
            /// </summary>
            public ReturnLoaners()
            {
                Items = null;
            }
        }

        public class ReturnLoanersPost : StandardResponse
        {
            public string RefNumber { get; set; }
            /// <summary>
            /// RefNumber starts null.
            /// </summary>
            public ReturnLoanersPost()
            {
                RefNumber = null;
            }
        }

        /// <summary>
        /// Holds one order's header and Items, together with a list of CustomerWebOrder. Both item
        /// lists use CustomerOrderItem.
        /// </summary>
        public class GetCustomerOrderFulfillment : StandardResponse
        {
            public string WebOrder { get; set; }
            public string CustomerName { get; set; }
            public DateTime DateTime { get; set; }
            public List<CustomerOrderItem> Items { get; set; }
            public List<CustomerWebOrder> Orders { get; set; }
        }

        /// <summary>
        /// Derives from Xamarin.Forms.BindableObject so that views can bind to it. Only
        /// CurrentlyPicked and Picked raise PropertyChanged, so a view bound to any other member,
        /// CurrQtyPicked included, sees a new value only when it reads again.
        /// </summary>
        public class CustomerOrderItem : Xamarin.Forms.BindableObject
        {
            /// <summary>
            /// These are the backing fields for the two notifying properties. Writing to them
            /// directly skips the change notice.
            /// </summary>
            private decimal _CurrentlyPicked;
            private bool _Picked;

            public long Id { get; set; }
            public string Item { get; set; }
            public string Description { get; set; }
            public decimal Price { get; set; }
            public decimal Quantity { get; set; }
            public decimal QuantityPicked { get; set; }
            public decimal PreviouslyPicked { get; set; }

            /// <summary>
            /// Stores the value, then raises a change notice under the literal name
            /// "CurrentlyPicked". The notice fires on every set, even when the value is unchanged,
            /// and the string must stay in step with the property name for bindings to work.
            /// </summary>
            public decimal CurrentlyPicked
            {
                get { return _CurrentlyPicked; }
                set
                {
                    _CurrentlyPicked = value;
                    OnPropertyChanged("CurrentlyPicked");
                }
            }

            /// <summary>
            /// Uses the same pattern as CurrentlyPicked: store the value, then notify under the
            /// literal name "Picked" on every set.
            /// </summary>
            public bool Picked
            {
                get { return _Picked; }
                set
                {
                    _Picked = value;
                    OnPropertyChanged("Picked");
                }
            }

            /// <summary>
            /// EnableQtyInput is a plain property that raises no notice when it changes.
            /// </summary>
            public bool EnableQtyInput { get; set; }

            /// <summary>
            /// Formats Price with "N2" after a dollar sign, so 5 gives "Price Each: $5.00".
            /// </summary>
            public string PriceStr
            {
                get { return "Price Each: $" + Price.ToString("N2"); }
            }

            /// <summary>
            /// Quantity minus QuantityPicked, so 5 ordered with 2 picked gives 3. Nothing clamps
            /// the result, so picking more than was ordered gives a negative value, and
            /// CurrentlyPicked is not subtracted.
            /// </summary>
            public decimal OrderPickRemaing
            {
                get { return Quantity - QuantityPicked; }
            }

            /// <summary>
            /// Formats QuantityPicked, not PreviouslyPicked, with two decimals, so 2 gives "Prev
            /// Picked: 2.00".
            /// </summary>
            public string PrevQtyPicked
            {
                get { return "Prev Picked: " + QuantityPicked.ToString("N2"); }
            }

            /// <summary>
            /// Prints Quantity with "N0", then three spaces and Item, so 3 gives "Qty:3
            /// &lt;Item&gt;", and 1234 gives "Qty:1,234" in an English culture.
            /// </summary>
            public string QtyItem
            {
                get { return "Qty:" + Quantity.ToString("N0") + "   " + Item; }
            }

            /// <summary>
            /// Formats CurrentlyPicked with two decimals. Because only "CurrentlyPicked" is
            /// notified, a view bound here must read again to see changes.
            /// </summary>
            public string CurrQtyPicked
            {
                get { return "Curr Picked: " + CurrentlyPicked.ToString("N2"); }
            }

            /// <summary>
            /// No command is assigned here, so whatever shows the item must set SetQuantityInput.
            /// </summary>
            public ICommand SetQuantityInput { get; set; }
        }

        public class CustomerWebOrder
        {
            public string WebOrder { get; set; }
            public string CustomerName { get; set; }
            public DateTime DateTime { get; set; }
            public List<CustomerOrderItem> Items { get; set; }

            /// <summary>
            /// True when every item's QuantityPicked equals its Quantity exactly. All returns true
            /// for an empty Items list, so an order with no items counts as fully picked. A null
            /// Items throws, and so does ItemCount.
            /// </summary>
            public bool FullyPicked
            {
                get { return Items.All(i => i.QuantityPicked == i.Quantity); }
            }

            /// <summary>
            /// Turns FullyPicked into "Yes" or "No" for display.
            /// </summary>
            public string IsFullyPicked
            {
                get { return FullyPicked ? "Yes" : "No"; }
            }

            /// <summary>
            /// Counts lines, not units, so three lines of quantity 2 each give "3".
            /// </summary>
            public string ItemCount
            {
                get { return Items.Count.ToString(); }
            }

            public string Customer
            {
                get { return "Customer Name: " + CustomerName; }
            }

            public string WebOrderRef
            {
                get { return "Web Order: " + WebOrder; }
            }
        }

        public class PostCustomerOrderFulfillment : StandardResponse
        {
        }

        public class TimeClock : StandardResponse
        {
        }

        /// <summary>
        /// CurrentlyClockedIn and CurrentlyClockedOut are separate flags, and no rule here makes
        /// exactly one of them true. LastClockActivity is nullable.
        /// </summary>
        public class TimeClockGet : StandardResponse
        {
            public bool CurrentlyClockedIn { get; set; }
            public bool CurrentlyClockedOut { get; set; }
            public DateTime? LastClockActivity { get; set; }
        }

        public class ContactActionGroup
        {
            public long Id { get; set; }
            public string Description { get; set; }
        }

        public class ContactActionGroups : StandardResponse
        {
            public List<ContactActionGroup> ActionGroups { get; set; }
        }

        public class ContactActions : StandardResponse
        {
            /// <summary>
            /// Each ContactAction carries its own Popup, Closed and TriggersExternalEvents flags,
            /// along with an ActionGroup string.
            /// </summary>
            public List<ContactAction> Actions { get; set; }
        }

        public class ContactTopics : StandardResponse
        {
            public List<ContactTopic> Topics { get; set; }
        }

        public class AddContactRecord : StandardResponse
        {
            public string RefNumber { get; set; }
        }

        public class EditContactRecord : StandardResponse
        {
        }

        /// <summary>
        /// Attributes here is a list of attribute names only, unlike
        /// ContactManagementRecord.Attributes, which holds AttributeValuePair entries.
        /// </summary>
        public class ContactTopic
        {
            public long Id { get; set; }
            public string Description { get; set; }
            public List<string> Attributes { get; set; }
        }

        public class ContactAction
        {
            public long Id { get; set; }
            public string Description { get; set; }
            public bool Popup { get; set; }
            public bool Closed { get; set; }
            public bool TriggersExternalEvents { get; set; }
            public string LanID { get; set; }
            public string ActionGroup { get; set; }
        }

        public class BarcodeLabels : StandardResponse
        {
            /// <summary>
            /// Reuses ScanErrorItem for labels that could not be produced, the same row type as
            /// SubmitPOSTransaction.
            /// </summary>
            public List<ScanErrorItem> ErrorItems { get; set; }
        }

        /// <summary>
        /// Items lists PosLineItem rows, and UnhandledItems holds plain strings for lines that have
        /// no such row. Neither list is created here.
        /// </summary>
        public class OnlineContractPOS : StandardResponse
        {
            public int CustomerAcct { get; set; }
            public List<string> UnhandledItems { get; set; }
            public List<PosLineItem> Items { get; set; }
        }

        /// <summary>
        /// Quantity is a decimal here, unlike the int Quantity on the error items. Discount and
        /// PriceOverride are nullable, so they are omitted rather than zero when absent.
        /// </summary>
        public class PosLineItem
        {
            public long? SkuPk { get; set; }
            public long? SasPk { get; set; }
            public string Sku { get; set; }
            public string Serial { get; set; }
            public decimal Quantity { get; set; }
            public RestRequestModels.ExceptionInfo ExceptionInfo { get; set; }
            public decimal? Discount { get; set; }
            public int? NicsCat { get; set; }
            public int? NicsSub { get; set; }
            public decimal? PriceOverride { get; set; }
            public string Notes { get; set; }
        }

        public class CommentCatalog : StandardResponse
        {
            public List<CommentRecord> Records { get; set; }
        }

        /// <summary>
        /// Comment and Notes are two plain strings, and nothing here links a record to any other.
        /// </summary>
        public class CommentRecord
        {
            public string Comment { get; set; }
            public string Notes { get; set; }
        }

        public class UpdateCustomer : StandardResponse
        {
        }
    }
}

namespace ZendaDex.Core.Models.RestResponseModel.RestResponseModels
{
    /// <summary>
    /// A server-built form, in the JSON shape of JsonForm's Form; the lower-case names match the
    /// JSON keys.
    /// </summary>
    public class MobileLayout
    {
        public string title { get; set; }
        public string returnurl { get; set; }
        /// <summary>
        /// Written with the full namespace, because this class lies outside
        /// ZendaDex.Core.AIMSiRestClient, where Section is declared.
        /// </summary>
        public List<ZendaDex.Core.AIMSiRestClient.RestResponseModels.Section> sections { get; set; }
    }
}
