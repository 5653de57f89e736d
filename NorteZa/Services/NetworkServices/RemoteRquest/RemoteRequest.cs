/*
 * Base for remote request services: it holds the connectivity state and a map from task Id to
 * CancellationTokenSource. Callers register tasks with AddTaskToRunningTasks. When connectivity is
 * lost, OnConnectivityChanged cancels every registered source and clears the map, and
 * HttpRemoteRequest removes an entry once its task completes.
 */
using System.Net.Http;
using System.Threading.Tasks;
using NorteZa.Services.NetworkServices.APIResponseModel;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.Utills.DependencyInjection;
using Plugin.Connectivity;
using Polly;
using Refit;
using System.Threading;
using Plugin.Connectivity.Abstractions;
using System.Linq;
using System.Collections.Generic;

namespace NorteZa.Services.NetworkServices.RemoteRquest
{
    public abstract class RemoteRequest
    {
        IConnectivity connectivity;
		public bool IsConnected { get; set; }
        public bool IsReachable { get; set; }
        public Dictionary<int, CancellationTokenSource> runningTasks = new Dictionary<int, CancellationTokenSource>();
        public Dictionary<string, Task<HttpResponseMessage>> taskContainer = new Dictionary<string, Task<HttpResponseMessage>>();


        public RemoteRequest()
        {
            connectivity = CrossConnectivity.Current;
            // Snapshot taken at construction; later values come from OnConnectivityChanged or from
            // the public setter.
            IsConnected = connectivity.IsConnected;
        }

        private void OnConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            IsConnected = e.IsConnected;
            if (!e.IsConnected)
            {
                // Iterates over a ToList copy because removing entries from a Dictionary inside
                // its own foreach throws InvalidOperationException.
                foreach (KeyValuePair<int, CancellationTokenSource> item in runningTasks.ToList())
                {
                    item.Value.Cancel();
                    runningTasks.Remove(item.Key);
                }
            }
        }

        public abstract Task<TData> RemoteRequestAsync<TData>(Task<TData> task) where TData : HttpResponseMessage, new();

		public void AddTaskToRunningTasks(Task task)
		{
			CancellationTokenSource cancellationToken = new CancellationTokenSource();
			// Keyed by Task.Id, so registering the same task twice makes Dictionary.Add throw
			// ArgumentException.
			runningTasks.Add(task.Id, cancellationToken);
		}

	}
}
