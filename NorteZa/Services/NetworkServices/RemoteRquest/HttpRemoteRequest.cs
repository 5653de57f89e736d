/*
 * Sends HTTP requests with a connectivity check and a Polly retry. When the device is offline it
 * returns a BadGateway response built on the device, whose JSON body is a BaseApiResponseModel, so
 * callers handle it like a server error rather than catching an exception. Otherwise the request
 * factory runs under the retry policy, and after a successful await the task's entry is removed
 * from the runningTasks map inherited from RemoteRequest.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using NorteZa.Services.NetworkServices.APIResponseModel;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.Utills.DependencyInjection;
using Plugin.Connectivity;
using Polly;
using Refit;
using Plugin.Connectivity.Abstractions;
using System.Collections.Generic;

namespace NorteZa.Services.NetworkServices.RemoteRquest
{
    public class HttpRemoteRequest : RemoteRequest
    {
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;

        public HttpRemoteRequest()
        {
            // Resolved once from the Locator container and shared by all calls on this instance;
            // the service has to be registered before the first instance is created.
            ApiResponseDeserializer = Locator.Instance.Resolve<IApiResponseDeserializer>();
        }

        /// <summary>
        /// Adapts an already-created task to the factory overload by wrapping it in a lambda that
        /// returns that task.
        /// </summary>
        public override Task<TData> RemoteRequestAsync<TData>(Task<TData> task)
        {
            return RemoteRequestAsync(() => task);
        }

        /// <summary>
        /// Takes the request as a factory, so the retry sends it again instead of awaiting the
        /// same failed task.
        /// </summary>
        public async Task<TData> RemoteRequestAsync<TData>(Func<Task<TData>> request) where TData : HttpResponseMessage, new()
        {
			// The new TData is only used on the offline path; on the online path the policy's
			// result replaces it.
			TData result = new TData();
			int retries = 1;

			bool isConnected = CrossConnectivity.Current.IsConnected;
            if (!isConnected)
            {
                result.StatusCode = HttpStatusCode.BadGateway;
                result.Content = new StringContent(ApiResponseDeserializer.getObjectSerialized(new BaseApiResponseModel{
                    title = "No network connection.",
                    status = 903,
                    traceId ="ELTETIA-003",
                    type = "APP Handled Error",
                }));
                return result;
            }

			// With retries = 1 and a delay of 2^attempt seconds, a WebException, ApiException or
			// TaskCanceledException triggers one retry after 2 seconds; a second failure, or any
			// other exception type, reaches the caller.
			result = await Policy.Handle<WebException>()
				.Or<ApiException>()
				.Or<TaskCanceledException>()
				.WaitAndRetryAsync(retries,
				   retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt))
				).ExecuteAsync(async () =>
				{
                    var task = request();
                    var response = await task;
                    _ = response.StatusCode;
                    // Dictionary.Remove returns false for a missing key, so tasks never registered
                    // through AddTaskToRunningTasks cause no error; the entry is removed only when
                    // the await succeeds.
                    runningTasks.Remove(task.Id);
					return response;
				});

            return result;
        }
    }
}
