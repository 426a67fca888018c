/*
 * Turns an embedded-resource name into an image loaded from this class's assembly, or returns null
 * when no name is set.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Reflection;

namespace HoraDoEnem.Extensions {
	[ContentProperty("Source")]
	public class ImageResourceExtension : IMarkupExtension {
		public string Source { get; set; }
		public object ProvideValue(IServiceProvider serviceProvider) {
			if (Source == null)
				return null;

			return ImageSource.FromResource(
				Source,
				typeof(ImageResourceExtension).GetTypeInfo().Assembly);
		}
	}
}
