/*
 * Builds the "Main" tab of a contract view: a two-column grid of caption labels and bound value
 * labels showing student, school, payoff formula, next due date and totals, plus notice lines and
 * a warranty banner. CreateControls creates every label, binds most of them and places them in
 * mainDetails, which sits in the middle row of viewPage. SetupBindings adds the warranty banner's
 * visibility binding, and InitlizeView wraps viewPage in a white StackLayout as the tab content.
 * Both of those methods use controls from CreateControls, so it must run first. Bindings resolve
 * against the tab's binding context.
 */
using Xamarin.Forms;
using ZendaDex.Core.Helpers;
using Syncfusion.SfPdfViewer.XForms;
using Xamarin.Forms.PlatformConfiguration;

namespace ZendaDex.Core.CustomTabItem
{
    public partial class ViewContractMainTabView<VM> : BaseTabItem<VM>
    {

        /// <summary>
        /// Outer grid; only its middle star row holds content, and the 15-unit top and bottom rows
        /// stay empty.
        /// </summary>
        Grid viewPage;
        /// <summary>
        /// Detail grid, placed in row 1 of viewPage.
        /// </summary>
        Grid mainDetails;

        /// <summary>
        /// A field because SetupBindings binds its visibility after CreateControls has created it.
        /// </summary>
        Label warrantyLbl;
        Label student;
        Label school;
        Label rentalDefault;
        Label payoffFormula;
        Label nextDue;
        Label totalContractDue;
        Label totalPayoff;

        Label studentV;
        Label schoolV;
        Label rentalDefaultV;
        Label payoffFormulaV;
        Label nextDueV;
        Label totalContractDueV;
        Label totalPayoffV;

        /// <summary>
        /// Factory that only calls the constructor.
        /// </summary>
        public static ViewContractMainTabView<VM> Create(VM viewModel)
        {
            return new ViewContractMainTabView<VM>(viewModel);
        }

        /// <summary>
        /// Only the tab title is set here; all controls are built in CreateControls.
        /// </summary>
        public ViewContractMainTabView(VM viewModel) : base(viewModel)
        {
            Title = "Main";
        }

        public override void CreateControls()
        {
            base.CreateControls();

            viewPage = new Grid()
            {
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.White,
                ColumnSpacing = 0,
                Padding = 10,
                RowSpacing = 1,
                RowDefinitions = {
                    new RowDefinition { Height = 15 },                                           // page header
                    new RowDefinition { Height = new GridLength(400, GridUnitType.Star)},    // content
                    new RowDefinition { Height = 15 },           // footer
                },
                ColumnDefinitions ={
                    new ColumnDefinition { Width = GridLength.Star }
                }

            };

            // The 20 rows alternate between content rows and spacers. Even rows 0 to 12 hold the
            // detail lines, with spacers of 40 after row 0 and 20 after each of rows 2 to 12. Rows
            // 14 and 15 hold the two notices, followed by a 20 spacer, additional notes at 17, a
            // 40 spacer, and the warranty banner at 19. The 25 in each Auto row is ignored because
            // Auto sizes to content. Column 0 is Auto so it fits the widest caption, and column 1
            // takes the rest.
            mainDetails = new Grid()
            {
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.White,
                ColumnSpacing = 0,
                Padding = 10,
                RowSpacing = 1,
                RowDefinitions = {
                    new RowDefinition { Height = new GridLength(25, GridUnitType.Auto) },
                    new RowDefinition { Height = 40 },
                    new RowDefinition { Height = new GridLength(25, GridUnitType.Auto) },
                    new RowDefinition { Height = 20},
                    new RowDefinition { Height = new GridLength(25, GridUnitType.Auto) },
                    new RowDefinition { Height = 20},
                    new RowDefinition { Height = new GridLength(25, GridUnitType.Auto) },
                    new RowDefinition { Height = 20},
                    new RowDefinition { Height = new GridLength(25, GridUnitType.Auto) },
                    new RowDefinition { Height = 20},
                    new RowDefinition { Height = new GridLength(25, GridUnitType.Auto) },
                    new RowDefinition { Height = 20},
                    new RowDefinition { Height = new GridLength(25, GridUnitType.Auto) },
                    new RowDefinition { Height = 20},
                    new RowDefinition { Height = new GridLength(25, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(25, GridUnitType.Auto) },
                    new RowDefinition { Height = 20 },
                    new RowDefinition { Height = new GridLength(25, GridUnitType.Auto) },
                    new RowDefinition { Height = 40 },
                    new RowDefinition { Height = new GridLength(25, GridUnitType.Auto) },
                },
                ColumnDefinitions ={

                    new ColumnDefinition { Width = new GridLength(30, GridUnitType.Auto) },
                    new ColumnDefinition { Width = GridLength.Star }
                }

            };



            // Red bold banner shown at the bottom of the details. Its visibility is bound to
            // "HasWarranty" in SetupBindings.
            warrantyLbl = new Label()
            {
                Text = "Contract with Warranty",
                TextColor = Color.Red,
                FontAttributes = FontAttributes.Bold,
                                   
            };


            student = new Label()
            {
                Text = "Student: ",
                
            };
            school = new Label()
            {
                Text = "School:",
                
            };
            rentalDefault = new Label()
            {
                Text = "Rental Default: ",
                
            };
            payoffFormula = new Label()
            {
                Text = "Payoff Formula: ",
                
            };

            nextDue = new Label()
            {
                Text = "Next Due: ",
                
            };
            totalContractDue = new Label()
            {
                Text = "Total Contract Due: ",
                
            };
            totalPayoff = new Label()
            {
                Text = "Total Payoff: ",
                
            };
            // The caption and its value (below) are both bound to "ShowTotalPayoff", so they show
            // and hide together.
            totalPayoff.SetBinding(VisualElement.IsVisibleProperty, "ShowTotalPayoff");


            var studentV = new Label
            {
                WidthRequest = 180
            };
            studentV.SetBinding(Label.TextProperty, "Student");

            var warrantyDesc = new Label
            {
                WidthRequest = 180
            };
            warrantyDesc.SetBinding(Label.TextProperty, "School");


            // Placed alone in row 0 and spanning both columns, so this value appears as a heading
            // line with no caption next to it.
            var rentalDefaultV = new Label
            {
                WidthRequest = 180,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            rentalDefaultV.SetBinding(Label.TextProperty, "RentalDefault");

            var payoffFormulaV = new Label
            {
                WidthRequest = 180
            };
            payoffFormulaV.SetBinding(Label.TextProperty, "PayoffFormula");

            var nextDueV = new Label
            {
                WidthRequest = 180
            };
            nextDueV.SetBinding(Label.TextProperty, "NextDue");

            var totalContractDueV = new Label
            {
                WidthRequest = 180,
                
            };
            // "F2" gives two decimal places, for example 1234.5 shows as "1234.50", using the
            // current culture's separator.
            totalContractDueV.SetBinding(Label.TextProperty, "TotalContractDue", stringFormat: "{0:F2}");

            var totalPayoffV = new Label
            {
                WidthRequest = 180,
            };
            totalPayoffV.SetBinding(Label.TextProperty, "TotalPayoff", stringFormat: "{0:F2}");
            totalPayoffV.SetBinding(VisualElement.IsVisibleProperty, "ShowTotalPayoff");

            // The two blue notice labels and the red notes label have no captions and span both
            // columns; their text comes from "Notice", "Notice2" and "NotesLabel".
            var notes = new Label
            {
                WidthRequest = 180,
                TextColor = Color.Blue
            };
            notes.SetBinding(Label.TextProperty, "Notice");


            var notes2 = new Label
            {
                WidthRequest = 180,
                TextColor = Color.Blue
            };
            notes2.SetBinding(Label.TextProperty, "Notice2");

            var additionalNotes = new Label
            {
                WidthRequest = 180,
                TextColor = Color.Red
            };
            additionalNotes.SetBinding(Label.TextProperty, "NotesLabel");

            // Row indices must stay in step with the row definitions above. Moving a label onto a
            // spacer row puts it in a fixed 20- or 40-unit row instead of an Auto row.
            mainDetails.Children.Add(rentalDefaultV, 0, 0);

            mainDetails.Children.Add(student, 0, 2);
            mainDetails.Children.Add(studentV, 1, 2);

            mainDetails.Children.Add(school, 0, 4);
            mainDetails.Children.Add(warrantyDesc, 1, 4);

            mainDetails.Children.Add(payoffFormula, 0, 6);
            mainDetails.Children.Add(payoffFormulaV, 1, 6);

            mainDetails.Children.Add(nextDue, 0, 8);
            mainDetails.Children.Add(nextDueV, 1, 8);

            mainDetails.Children.Add(totalContractDue, 0, 10);
            mainDetails.Children.Add(totalContractDueV, 1, 10);

            mainDetails.Children.Add(totalPayoff, 0, 12);
            mainDetails.Children.Add(totalPayoffV, 1, 12);

            mainDetails.Children.Add(notes, 0, 14);
            mainDetails.Children.Add(notes2, 0, 15);
            mainDetails.Children.Add(additionalNotes, 0, 17);
            mainDetails.Children.Add(warrantyLbl, 0, 19);
            
            // Labels with no caption span both columns so their text is not limited to the Auto
            // caption column.
            Grid.SetColumnSpan(warrantyLbl, 2);
            Grid.SetColumnSpan(rentalDefaultV, 2);
            Grid.SetColumnSpan(notes, 2);
            Grid.SetColumnSpan(notes2, 2);
            Grid.SetColumnSpan(additionalNotes, 2);

            // Details go in the star row 1 of viewPage, between the empty 15-unit header and
            // footer rows.
            viewPage.Children.Add(mainDetails, 0, 1);

        }

        /// <summary>
        /// warrantyLbl is created in CreateControls, so that must run before this binding is set.
        /// When "HasWarranty" is false, the banner is hidden.
        /// </summary>
        public override void SetupBindings()
        {

            base.SetupBindings();
            warrantyLbl.SetBinding(
                        Label.IsVisibleProperty,
                        new Binding(
                        "HasWarranty"));

        }


        /// <summary>
        /// Needs viewPage from CreateControls. The wrapper adds no padding, so the 10-unit padding
        /// of viewPage and mainDetails is the only inset.
        /// </summary>
        public override void InitlizeView()
        {



            base.InitlizeView();


            var pageLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.White,
                Padding = 0
            };

            pageLayout.Children.Add(viewPage);

            // Replaces the tab's content with the wrapper that holds the page grid.
            Content = pageLayout;



        }


    }

}
