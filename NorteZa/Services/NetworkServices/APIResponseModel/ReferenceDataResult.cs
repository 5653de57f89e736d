/*
 * Bindable reference-data item deserialized from the API; it raises change notifications through
 * ObservableObject when its image URL is assigned. A non-empty URL also clears any FFImageLoading
 * cache entry for that URL, so the image is fetched again the next time it is shown instead of
 * being served from the cache.
 */
using System;
using FFImageLoading.Cache;
using FFImageLoading.Forms;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace NorteZa.Services.NetworkServices.APIResponseModel
{
    public class ReferenceDataResult : ObservableObject
    {
        public ReferenceDataResult() : base(false)
        {
        }

        [JsonProperty(PropertyName="id")]
        public string id { get; set; }

        [JsonProperty(PropertyName="name")]
        public string name { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string description { get; set; }

        private string imageUrl1;
        [JsonProperty(PropertyName = "imageUrl")]
        public string imageUrl
        {
            get {
                return imageUrl1;
            }
            set
            {
                try
                {
                    // A null or empty value leaves the previous URL in place, but the change
                    // notification below is still raised.
                    if (!string.IsNullOrEmpty(value))
                    {
                        imageUrl1 = value;
                        // The invalidation is posted to the main thread and runs later; the lambda
                        // reads the field when it runs, so it targets whatever URL is stored at
                        // that moment. CacheType.All covers both memory and disk caches.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await CachedImage.InvalidateCache(imageUrl1, CacheType.All, true);
                        });
                    }
                }
                catch (Exception)
                {

                }
                NotifyPropertyChanged(nameof(imageUrl));
            }
        }

        [JsonProperty(PropertyName = "thumbnail")]
        public string thumbnail { get; set; }

        [JsonProperty(PropertyName = "order")]
        public int order { get; set; }

        [JsonProperty(PropertyName = "min")]
        public int min { get; set; }

        [JsonProperty(PropertyName = "max")]
        public int max { get; set; }

        [JsonProperty(PropertyName = "isActive")]
        public bool isActive { get; set; }

        public bool IsAll { get; set; }
        public string titleStr { get; set; }

        [JsonProperty(PropertyName = "categoryCode")]
        public string categoryCode { get; set; }
    }
}
