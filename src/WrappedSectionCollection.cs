/*
 * Presents a SectionReport's sections as a list of Section wrappers. The wrapped list is built on
 * first use by the indexer or enumerator and cached. The report's Changed event clears the cache,
 * so the next read builds it again. Count, Contains, IndexOf, Clear and RemoveAt go straight to
 * the report's own collection. Dispose detaches the handler and drops the report, and after that
 * every member that touches the report fails.
 */
using GrapeCity.ActiveReports;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.RenreDex.ReportControls
{
    public sealed class WrappedSectionCollection : IList<Section>, IDisposable
    {
        private GrapeCity.ActiveReports.SectionReport _rpt;
        private List<Section> _sections;

        public WrappedSectionCollection(GrapeCity.ActiveReports.SectionReport rpt)
        {
            _rpt = rpt;
            _rpt.Sections.Changed += OnReportSectionsChanged;
        }

        /// <summary>
        /// Converts each library section through the Section conversion operator, producing a fresh
        /// list of wrappers.
        /// </summary>
        private List<Section> InternalCastReportSections()
        {
            return (_rpt.Sections.Cast<GrapeCity.ActiveReports.SectionReportModel.Section>().Select(e => (Section)e)).ToList();
        }

        /// <summary>
        /// Only clears the cache; the new wrappers are not built until they are next read.
        /// </summary>
        private void OnReportSectionsChanged(object sender, EventArgs e)
        {
            _sections = null;// reset internal collection wrapper, it will be cast again
        }
        public Section this[int index]
        {
            get
            {
                if (_sections == null) { _sections = InternalCastReportSections(); }

                return _sections[index];
            }
            set { throw new NotImplementedException(); }
        }

        public int Count { get { return _rpt.Sections.Count; } }

        public bool IsReadOnly { get { return false; } }

        public void Clear() { _rpt.Sections.Clear(); }

        /// <summary>
        /// Compares the wrapped library section, not the wrapper, so a different wrapper over the
        /// same section is still found.
        /// </summary>
        public bool Contains(Section item) { return _rpt.Sections.Contains(item._section); }

        public int IndexOf(Section item) { return _rpt.Sections.IndexOf(item._section); }

        public void RemoveAt(int index) { _rpt.Sections.RemoveAt(index); }

        /// <summary>
        /// Must be called to remove the handler added in the constructor, since until then the
        /// report's event keeps a reference to this collection.
        /// </summary>
        public void Dispose()
        {
            _rpt.Sections.Changed -= OnReportSectionsChanged;
            _rpt = null;
        }

        /// <summary>
        /// The foreach reads the cached list once when it starts, so if Changed clears the cache
        /// during the loop, the loop keeps walking the old list.
        /// </summary>
        public IEnumerator<Section> GetEnumerator()
        {
            if (_sections == null)
            {
                _sections = InternalCastReportSections();
            }

            foreach (Section f in _sections)
            { yield return f; }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return this.GetEnumerator(); }

        /// <summary>
        /// This and the following Add, Insert and Remove always throw NotImplementedException, as
        /// the indexer setter does.
        /// </summary>
        public void CopyTo(Section[] array, int arrayIndex) { throw new NotImplementedException(); }

        public void Add(Section item) { throw new NotImplementedException(); }

        public void Insert(int index, Section item) { throw new NotImplementedException(); }

        public bool Remove(Section item) { throw new NotImplementedException(); }
    }
}
