/*
 * Scores possible actions for a SimpleAgent in three steps: FilterTargets lists scored targets,
 * EvaluateNew turns a chosen target into an IAction, and EvaluateContinue rescores an action that
 * is already running. Each public entry point stores the passed SimpleObservation in m_observation
 * before it delegates, so the Observation property in subclasses always holds the observation of
 * the latest call. The generic subclasses cast the object-typed target and action to concrete
 * types. This lets concrete evaluators work with a typed target list, a single implicit target, or
 * no filtering at all. Each evaluator owns the lists it returns and reuses them.
 */
using System;
using System.Collections.Generic;
using Dvm;

namespace Brivabex.Protocol.Battle.AI
{
    internal abstract class ActionEvaluator : DisposableObject
    {
        /// <summary>
        /// Snapshot of one candidate. Action stays null until EvaluateNew builds one, and Time
        /// records when the target was scored so that continuation can measure elapsed time.
        /// </summary>
        public struct Evaluation
        {
            public readonly ActionEvaluator Evaluator;
            public readonly object Target;
            public readonly IAction Action;
            public readonly float Score;
            public readonly uint Time;

            public Evaluation(ActionEvaluator evaluator, object target, IAction action, float score, uint time)
            {
                Evaluator = evaluator;
                Target = target;
                Action = action;
                Score = score;
                Time = time;
            }
        }

        /// <summary>
        /// Returned when an action may not continue; no real score can be lower.
        /// </summary>
        protected const float NegativeScore = float.MinValue;

        private SimpleAgent m_agent;
        private SimpleObservation m_observation;

        protected ActionEvaluator(SimpleAgent agent)
        {
            m_agent = agent;
        }

        public IList<Evaluation> FilterTargets(SimpleObservation observation)
        {
            m_observation = observation;
            return FilterTargets();
        }

        public IAction EvaluateNew(SimpleObservation observation, object target)
        {
            m_observation = observation;
            return EvaluateNew(target);
        }

        public float EvaluateContinue(SimpleObservation observation, Evaluation evaluation)
        {
            m_observation = observation;
            if (!EvaluateContinue(evaluation.Action))
                return NegativeScore;

            // A running action gets its target score again, plus a continuation bonus computed
            // from the time since the evaluation was made. Example: a target score of 40 and the
            // default continue score of 0 give 40. If the typed EvaluateContinue refuses,
            // NegativeScore is returned and nothing is scored.
            return CalculateTargetScore(evaluation.Target) + CalculateContinueScore(evaluation.Action, MathUtils.SafeSub(CurrentTime, evaluation.Time));
        }

        protected abstract IList<Evaluation> FilterTargets();

        protected abstract IAction EvaluateNew(object target);

        protected abstract bool EvaluateContinue(IAction action);

        protected abstract float CalculateTargetScore(object target);

        /// <summary>
        /// By default, time spent in an action adds no bonus. Overrides can raise or lower the
        /// score of long-running actions.
        /// </summary>
        protected virtual float CalculateContinueScore(IAction action, uint actionElapsedTime)
        {
            return 0f;
        }

        protected SimpleAgent Agent => m_agent;

        protected SimpleAgentTemplate AgentTemplate => m_agent.Template;

        protected Character Character => m_agent.Character;

        protected SimpleObservation Observation => m_observation;

        protected uint CurrentTime => m_agent.Character.Simulator.Time;
    }

    internal abstract class ActionEvaluator<TAction, TTarget> : ActionEvaluator
        where TAction : struct, IAction
        where TTarget : class
    {
        protected ActionEvaluator(SimpleAgent agent)
            : base(agent)
        { }

        protected override IList<Evaluation> FilterTargets()
        {
            // Both buffers are cleared and refilled on every call, so the returned list is only
            // valid until the next FilterTargets call on this evaluator.
            m_evaluations.Clear();
            m_targets.Clear();

            if (FilterTargets(m_targets))
            {
                foreach (var target in m_targets)
                {
                    float score = CalculateTargetScore(target);
                    // Targets that score zero or below are dropped, so a score of 0 disables a
                    // target.
                    if (score > 0f)
                    {
                        var evaluation = new Evaluation(this, target, null, score, CurrentTime);
                        m_evaluations.Add(evaluation);
                    }
                }
            }

            return m_evaluations;
        }

        protected abstract bool FilterTargets(IList<TTarget> targets);

        protected override float CalculateTargetScore(object target)
        {
            return CalculateTargetScore((TTarget)target);
        }

        protected abstract float CalculateTargetScore(TTarget target);

        protected override IAction EvaluateNew(object target)
        {
            // The typed EvaluateNew returns a nullable struct. A null result becomes a null
            // IAction; otherwise the struct is boxed.
            return EvaluateNew((TTarget)target) is TAction action ? (IAction)action : null;
        }

        protected abstract TAction? EvaluateNew(TTarget target);

        protected override bool EvaluateContinue(IAction action)
        {
            return EvaluateContinue((TAction)action);
        }

        protected abstract bool EvaluateContinue(TAction action);

        private List<Evaluation> m_evaluations = new List<Evaluation>();
        private List<TTarget> m_targets = new List<TTarget>();
    }

    internal abstract class ActionEvaluator<TAction> : ActionEvaluator
        where TAction : struct, IAction
    {
        protected ActionEvaluator(SimpleAgent agent)
            : base(agent)
        { }

        protected override IList<Evaluation> FilterTargets()
        {
            // For evaluators without a target list, the character itself stands in as the target
            // and at most one evaluation is produced. When FilterTarget fails or the score is not
            // positive, the method returns null rather than an empty list.
            if (FilterTarget())
            {
                float score = CalculateTargetScore(null);
                if (score > 0f)
                {
                    var evaluation = new Evaluation(this, Character, null, score, CurrentTime);
                    // Overwrites the single slot of the reused one-element array.
                    m_evaluations[0] = evaluation;
                    return m_evaluations;
                }
            }

            return null;
        }

        protected override float CalculateTargetScore(object target)
        {
            return CalculateTargetScore();
        }

        protected override IAction EvaluateNew(object target)
        {
            return EvaluateNew() is TAction action ? (IAction)action : null;
        }

        protected override bool EvaluateContinue(IAction action)
        {
            return EvaluateContinue((TAction)action);
        }

        protected abstract bool FilterTarget();

        protected abstract float CalculateTargetScore();

        protected abstract TAction? EvaluateNew();

        protected abstract bool EvaluateContinue(TAction action);

        private Evaluation[] m_evaluations = new Evaluation[1];
    }

    internal abstract class SimpleActionEvaluator : ActionEvaluator
    {
        protected SimpleActionEvaluator(SimpleAgent agent)
            : base(agent)
        { }

        protected override IList<Evaluation> FilterTargets()
        {
            // Always yields exactly one evaluation for the character. There is no positive-score
            // check, so a zero or negative score is passed on to the caller.
            m_evaluations[0] = new Evaluation(this, Character, null, CalculateTargetScore(Character), CurrentTime);
            return m_evaluations;
        }

        protected override IAction EvaluateNew(object target)
        {
            return EvaluateNew();
        }

        protected override float CalculateTargetScore(object target)
        {
            return CalculateTargetScore();
        }

        protected abstract IAction EvaluateNew();

        protected abstract float CalculateTargetScore();

        private Evaluation[] m_evaluations = new Evaluation[1];
    }
}
