/*
 * Contract to start a countdown with a callback and to stop it.
 */
using System;

namespace NorteZa.Services.CountdownService
{
    public interface ICountdownService
    {
        void Start(Action callback);
        void Stop();
    }
}
