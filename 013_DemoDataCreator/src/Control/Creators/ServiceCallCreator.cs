/*
 * Generates fake service calls and saves them to SAP. Five repositories supply the customer codes,
 * origins, statuses, problem types and call types that each call can be given. A fixed list
 * supplies the priorities, and the GenerationParams window bounds the creation date and time.
 * Bogus builds the requested number of calls from these pools. Each call is then saved on its own,
 * and every success or error message goes out through OnNotify.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bogus;
using Elderix.Utilities;
using DemoDataCreator.Model;
using SAPbobsCOM;

namespace DemoDataCreator.Control.Creators
{
    public class ServiceCallCreator : FakeDataCreatorBase<FakeServiceCall>
    {
        private readonly GenerationParams _parameters;
        private readonly Interface.IRandomRepository<BusinessPartner> _customerRepository;
        private readonly Interface.IRandomRepository<ServiceCallOrigin> _originRepository;
        private readonly Interface.IRandomRepository<ServiceCallStatus> _statusRepository;
        private readonly Interface.IRandomRepository<ServiceCallProblemType> _problemTypeRepository;
        private readonly Interface.IRandomRepository<ServiceCallType> _callTypeRepository;

        public ServiceCallCreator(GenerationParams parameters, Interface.IRandomRepository<BusinessPartner> customerRepository, Interface.IRandomRepository<ServiceCallOrigin> originRepository, Interface.IRandomRepository<ServiceCallStatus> statusRepository, Interface.IRandomRepository<ServiceCallProblemType> problemTypeRepository, Interface.IRandomRepository<ServiceCallType> callTypeRepository)
        {
            _parameters = parameters;
            _customerRepository = customerRepository;
            _originRepository = originRepository;
            _statusRepository = statusRepository;
            _problemTypeRepository = problemTypeRepository;
            _callTypeRepository = callTypeRepository;
        }

        public override List<FakeServiceCall> GenerateFakeData(int count)
        {
            // These projections are not materialized, so each PickRandom call enumerates again
            // over what GetRange returned.
            var customers = _customerRepository.GetRange().Select(x => x.CardCode);
            var origins = _originRepository.GetRange().Select(x => x.OriginId);
            var statuses = _statusRepository.GetRange().Select(x => x.StatusId);
            var problemTypes = _problemTypeRepository.GetRange().Select(x => x.ProblemType);
            var callTypes = _callTypeRepository.GetRange().Select(x => x.CallType);
            // Only these three priority values can be assigned to a generated call.
            var priorities = new List<BoSvcCallPriorities>
            {
                BoSvcCallPriorities.scp_High,
                BoSvcCallPriorities.scp_Low,
                BoSvcCallPriorities.scp_Medium
            };
            // StrictMode requires a rule for every FakeServiceCall property. CreateDate and
            // CreateTime are drawn independently, so the two can fall on different days within the
            // window. Subject is passed through ShortenString with 254, and Resolution is used as
            // generated.
            var returnValue = new Faker<FakeServiceCall>()
                .StrictMode(true)
                .RuleFor(u => u.CardCode, f => f.PickRandom(customers))
                .RuleFor(u => u.CreateDate, f => f.Date.Between(_parameters.StartDate, _parameters.EndDate))
                .RuleFor(u => u.CreateTime, f => f.Date.Between(_parameters.StartDate, _parameters.EndDate))
                .RuleFor(u => u.OriginId, f => f.PickRandom(origins))
                .RuleFor(u => u.StatusId, f => f.PickRandom(statuses))
                .RuleFor(u => u.Subject, f => f.Lorem.Sentence(3).ShortenString(254))
                .RuleFor(u => u.Resolution, f => f.Lorem.Paragraph(3))
                .RuleFor(u => u.Priority, f => f.PickRandom(priorities))
                .RuleFor(u => u.ProblemType, f => f.PickRandom(problemTypes))
                .RuleFor(u => u.CallType, f => f.PickRandom(callTypes))
                .Generate(count);

            // Calls are saved one by one. An exception is only reported, the remaining calls are
            // still saved, and failed calls stay in the returned list.
            foreach (var item in returnValue)
            {
                try
                {
                    item.SaveToSap();
                    OnNotify($"Created service call for BP {item.CardCode}");
                }
                catch (Exception e)
                {
                    OnNotify(e.Message);
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Immutable date window that the CreateDate and CreateTime rules read for every generated
        /// call.
        /// </summary>
        public class GenerationParams
        {
            public DateTime StartDate { get; }
            public DateTime EndDate { get; }

            public GenerationParams(DateTime startDate, DateTime endDate)
            {
                StartDate = startDate;
                EndDate = endDate;
            }
        }
    }
}
