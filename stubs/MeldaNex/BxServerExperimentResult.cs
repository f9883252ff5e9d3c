// Stand-in for the studio's experiment-result reporter: there is no experiment server here, so Send logs what it would send and reports it unsent.
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace MeldaNex
{
    public class BxServerExperimentResult
    {
        private readonly Dictionary<string, string> m_fields;

        private BxServerExperimentResult(Dictionary<string, string> fields)
        {
            m_fields = fields;
        }

        public IEnumerator Send(Action<bool> callback)
        {
            Debug.Log("BxServerExperimentResult would send: " + JsonConvert.SerializeObject(m_fields));
            callback(false);
            yield break;
        }

        public class Builder
        {
            private readonly Dictionary<string, string> m_fields = new Dictionary<string, string>();

            private Builder Set(string key, string value) { m_fields[key] = value; return this; }

            public Builder ExperimentId(string value) { return Set("experimentId", value); }
            public Builder ApkVersionCode(string value) { return Set("apkVersionCode", value); }
            public Builder Country(string value) { return Set("country", value); }
            public Builder Language(string value) { return Set("language", value); }
            public Builder Package(string value) { return Set("package", value); }
            public Builder IconId(string value) { return Set("iconId", value); }
            public Builder Custom(string key, string value) { return Set(key, value); }
            public BxServerExperimentResult Build() { return new BxServerExperimentResult(new Dictionary<string, string>(m_fields)); }
        }
    }
}
