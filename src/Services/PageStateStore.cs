/*
 * Keeps per-key objects in memory for callers to save and read back by type.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;

namespace FENTEVIO.AbpBasicTheme.Web.Services
{
    // Simple in-memory page state store
    public class PageStateStore
    {
        /// <summary>
        /// Saving an existing key overwrites its value, and null values are stored as given.
        /// </summary>
        private readonly Dictionary<string, object?> _states = new();

        public void Save(string key, object? state)
        {
            _states[key] = state;
        }

        public T? Get<T>(string key)
        {
            // A missing key returns default for T, and a stored value of another type throws
            // InvalidCastException at the cast.
            if (_states.TryGetValue(key, out var obj))
            {
                return (T?)obj;
            }
            return default;
        }
    }
}
