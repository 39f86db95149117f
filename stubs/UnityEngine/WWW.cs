// Stand-in for the engine's web request (UnityEngine.WWW): a real HTTP GET; a coroutine that yields it waits until it is done.
using System;
using System.Collections;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW : IEnumerator
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<string> request;

        public WWW(string url)
        {
            request = Task.Run(async () =>
            {
                using (HttpResponseMessage response = await client.GetAsync(url))
                {
                    if (!response.IsSuccessStatusCode) return (int)response.StatusCode + " " + response.ReasonPhrase;
                    await response.Content.ReadAsStringAsync();
                    return null;
                }
            });
        }

        public bool isDone => request.IsCompleted;

        /// <summary>Null when the request succeeded; otherwise what went wrong.</summary>
        public string error => !request.IsCompleted ? null : request.IsFaulted ? request.Exception.GetBaseException().Message : request.Result;

        object IEnumerator.Current => null;
        bool IEnumerator.MoveNext() => !isDone;
        void IEnumerator.Reset() { }
    }
}
