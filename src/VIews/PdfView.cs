/*
 * Displays a PDF stream in a Syncfusion viewer and writes saved documents to device storage. The
 * stream given to the constructor is stored on the view model, and the binding in SetupBindings
 * feeds it to the viewer. Leaving the page pops the navigation stack to its root when the print
 * service asks for that.
 */
using System;
using System.IO;
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Services;
using Syncfusion.SfPdfViewer.XForms;
using Xamarin.Forms;

namespace ZendaDex.Core.Views
{
	public class PdfView : BaseContentPage<PdfViewModel>, IBaseContentPage
	{
		SfPdfViewer pdfViewer;

		public PdfView(IAppServices service) : base(service, null)
		{

		}

		public PdfView(IAppServices service, Stream pdfStream) : base(service, null)
		{
			// The stream is stored on the view model rather than the control, so the binding in
			// SetupBindings must load it into the viewer.
			ViewModel.PdfDocumentStream = pdfStream;
		}

		public override void SetupBindings()
		{
			base.SetupBindings();
			// pdfViewer is created in CreateControls, so this binding depends on CreateControls
			// having run first.
			pdfViewer.SetBinding(SfPdfViewer.InputFileStreamProperty, "PdfDocumentStream", BindingMode.Default);
		}

		public override void StyleView()
		{
			base.StyleView();
		}

		public override void LoadContent()
		{
			base.LoadContent();
			Title = "Invoice";
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			// The print service's PopToRoot flag decides whether closing the viewer also unwinds
			// every page pushed before it.
			if (IOC.Services.Print.PopToRoot)
			{
				Navigation.PopToRootAsync();
			}
		}

		public override void CreateControls()
		{
			base.CreateControls();
			pdfViewer = new SfPdfViewer()
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			pdfViewer.DocumentSaveInitiated += PdfViewer_DocumentSaveInitiated;
		}

		/// <summary>
		/// Writes the saved document to SavedDocument.pdf under a Syncfusion folder in external storage,
		/// deleting any earlier file of that name first.
		/// </summary>
		public void PdfViewer_DocumentSaveInitiated(object sender, DocumentSaveInitiatedEventArgs args)
		{
			string root = null;
			string fileName = "SavedDocument.pdf";
			// The external storage path is only used when that storage is emulated.
			if (Android.OS.Environment.IsExternalStorageEmulated)
			{
				root = Android.OS.Environment.ExternalStorageDirectory.ToString();
			}

			// The folder is created if needed, and an older file of the same name is deleted so
			// the new save replaces it whole.
			var directory = new Java.IO.File(root + "/Syncfusion");
			directory.Mkdir();
			var file = new Java.IO.File(directory, fileName);
			if (file.Exists())
			{
				file.Delete();
			}

			var outputStream = new Java.IO.FileOutputStream(file);
			using (var buffer = new MemoryStream())
			{
				// A seekable stream is rewound first so the copy starts at the first byte, not
				// wherever the viewer left it.
				if (args.SaveStream.CanSeek)
				{
					args.SaveStream.Position = 0;
				}
				args.SaveStream.CopyTo(buffer);
				outputStream.Write(buffer.ToArray());
			}
			outputStream.Flush();
			outputStream.Close();
		}

		public override void InitlizeView()
		{
			base.InitlizeView();
			Content = pdfViewer;
		}
	}
}
