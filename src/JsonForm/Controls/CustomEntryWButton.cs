/*
 * Builds a text editor with a barcode button that fills other form controls from a parsed driver's
 * license. When text typed into the editor ends in a newline, it is given 500 ms to settle before
 * the editor is unfocused, and unfocusing parses the text. The button instead runs the barcode
 * scanner service and parses the scanned code. In both paths the parsed fields come from the
 * driver's license service's map, and each entry of the element's map copies one field into the
 * control keyed by that entry's value in Elements. The control itself never reports a value.
 */
using ZendaDex.Core.Extensions;
using ZendaDex.Core.JsonForm.Models;
using Element = ZendaDex.Core.JsonForm.Models.Element;
using ZendaDex.Core.Models;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ZendaDex.Core.JsonForm.Controls
{
    public class CustomEntryWButton : Grid, ICustomControl<Grid>
    {
        #region Properties
        public string ID { get; set; }

        public Element Element { get; set; }

        public ElementEnum ElementType { get; set; }

        public int FormIndex { get; set; }

        #endregion

        /// <summary>
        /// Always false, because HasValue returns true.
        /// </summary>
        public bool IsRequired => Element.required && !HasValue();

        /// <summary>
        /// Keys are the target names used in the element's map values. Each entry must expose a
        /// SetValue method, since it is called dynamically.
        /// </summary>
        public Dictionary<string,object> Elements;
        /// <summary>
        /// Page used to host the scanner and to show error alerts.
        /// </summary>
        public Xamarin.Forms.ContentPage parent;

        /// <summary>
        /// Counts newline-terminated text changes. Each pending timer keeps the count it started
        /// with and acts only if that count is still the latest.
        /// </summary>
        private int keyLoops = 0;
        /// <summary>
        /// Cleared whenever the text stops ending in a newline, which cancels any pending unfocus.
        /// </summary>
        private bool activeLoop = false;

        #region Constructors

        public CustomEntryWButton(Element element, Dictionary<string,object> elements, ContentPage contentPage)
        {
            this.Elements = elements;
            this.parent = contentPage;
            InitilizeControl(element);
        }

        #endregion

        #region Image Interface

        public string GetJson()
        {
            return "";
        }

        public object GetValue()
        {
            return new KeyValue<string, string>(ID, "");
        }

        public void SetValue(object value)
        {
        }

        public FormInput GetFormInput()
        {
            return new FormInput(ID, "");
        }

        public bool HasValue()
        {
            return true;
        }

        public string GetRequiredText()
        {
            return Element.requiredtext;
        }


        #endregion

        #region Initilize Methods

        public CustomEntryWButton InitilizeControl(Element element)
        {
            ID = element.id;
            Element = element;
            ElementType = ElementEnum.entryWButton;

            var entry = new Editor()
            {
                Placeholder = "Scan DL",
                HeightRequest = 25,
                AutoSize = EditorAutoSizeOption.TextChanges
            };
            var imgBtn = new Button()
            {
                ImageSource = "barcode.png",
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0, 5, 0),
                BackgroundColor = Color.Transparent
            };
            imgBtn.Clicked += Button_Clicked;
            entry.Unfocused += Entry_Unfocused;
            entry.TextChanged += Entry_TextChanged;

            // Neither child is given a row or column, so both sit in the first cell, with the
            // button aligned to the end of the cell over the editor.
            Children.Add(entry);
            Children.Add(imgBtn);

            return this;
        }

        private void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            Editor entry = (Editor)sender;
            if (!entry.Text.EndsWith("\n"))
            {
                activeLoop = false;
                return;
            }

            // E.g. a scanner sends text ending in "\n" twice within 500 ms: counts 1 and 2 start
            // two timers, and only the second, whose count still matches, unfocuses the editor.
            int thisAttempt = ++keyLoops;

            activeLoop = true;
            Device.StartTimer(System.TimeSpan.FromMilliseconds(500), () => {
                if (activeLoop && keyLoops == thisAttempt && entry.Text.EndsWith("\n"))
                {
                    entry.Unfocus();
                }
                // Returning false makes the timer callback run only once.
                return false;
            });
        }

        private void Entry_Unfocused(object sender, FocusEventArgs e)
        {
            var text = ((Editor)sender).Text;
            // Empty text does nothing, so unfocusing with nothing typed raises no alert.
            if (text.IsEmpty()) return;
            try
            {
                var dl = IOC.Services.DriversLicense.Parse(text, IdParser.Validation.Strict);
                if (dl != null)
                {
                    var driversInfo = IOC.Services.DriversLicense.GetDriversMap();

                    foreach (var map in this.Element.map)
                    {
                        // Map entries whose field is missing from the parsed data, or whose target
                        // is not in Elements, are skipped.
                        if (driversInfo.ContainsKey(map.name) && this.Elements.ContainsKey(map.value))
                        {
                             var val = driversInfo[map.name];
                             var inputElement = this.Elements[map.value];

                            ((dynamic)inputElement).SetValue(val);
                        }
                    }

                    ((Editor)sender).Text = "";
                }
                else
                {
                    ((Editor)sender).Text = "";
                    // The text was cleared just before this, so a later unfocus finds it empty and
                    // does not parse it again.
                    this.parent.DisplayAlert("Drivers License Error", "Drivers Invalid", "ok");
                }
            }
            catch(System.Exception ex)
            {
                ((Editor)sender).Text = "";
                // The full exception text, stack trace included, is shown to the user.
                this.parent.DisplayAlert("Drivers License Error", ex.ToString(), "ok");
            }
        }

        private void Button_Clicked(object sender, System.EventArgs e)
        {
            // The callback runs with the scanned code. Unlike the editor path, nothing is cleared
            // afterwards.
            IOC.Services.BarCodeScanner.ScanBarcode(this.parent, (code) => {
                if (code.IsNotEmpty())
                {
                    try
                    {
                        var dl = IOC.Services.DriversLicense.Parse(code, IdParser.Validation.Strict);
                        if (dl != null)
                        {
                            var driversInfo = IOC.Services.DriversLicense.GetDriversMap();

                            foreach (var map in this.Element.map)
                            {
                                if (driversInfo.ContainsKey(map.name) && this.Elements.ContainsKey(map.value))
                                {
                                    var val = driversInfo[map.name];
                                    var inputElement = this.Elements[map.value];

                                    ((dynamic)inputElement).SetValue(val);
                                }
                            }
                        }
                        else
                        {
                            this.parent.DisplayAlert("Drivers License Error", "Drivers Invalid", "ok");
                        }
                    }
                    catch (System.Exception ex)
                    {
                        this.parent.DisplayAlert("Drivers License Error", ex.ToString(), "ok");
                    }
                }
            }, null, "DL");
        }
        #endregion
    }
}
